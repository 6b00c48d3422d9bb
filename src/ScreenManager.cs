using System;
using System.Collections.Generic;
using System.Diagnostics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.GamerServices;

namespace SkyDiveGame
{
    /// <summary>
    /// The screen manager is a component which manages one or more GameScreen
    /// instances. It maintains a stack of screens, calls their Update and Draw
    /// methods at the appropriate times, and automatically routes input to the
    /// topmost active screen.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        //color cycle SPEED
        const float colorDelay = 10f;

        #region Fields

        // Rendering resources
        SpriteBatch spriteBatch;
        SpriteFont font;
        Texture2D blankTexture;
        QuadRenderComponent quadRenderer;
        List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        // Used to manage transitions between levels
        ContentManager missionContentManager;

        // Screen properties
        int screenWidth;
        int screenHeight;

        // Useful constants
        Vector2 halfPixel;

        InputState input = new InputState();

        // Shader effect
        Effect menuEffect;
        RenderTarget2D effectRT;

        Random random;

        /// <summary>
        /// Set by Initialize; AddScreen and RemoveScreen use it to decide whether to load or unload
        /// a screen's content straight away.
        /// </summary>
        bool isInitialized;
        public bool loaded = false;

        bool traceEnabled;

        // colors for random pallet
        Color[] baseColors = new Color[] { Color.BlueViolet, Color.Cyan, Color.LimeGreen, Color.Crimson };
        /// <summary>
        /// Static so that CustomColor can be read without a manager instance. It holds the blended
        /// theme colour and is recomputed on every Update.
        /// </summary>
        static Color customColor;
        Color currentColor;
        Color nextColor;
        int currentColorIndex = 0;
        /// <summary>
        /// Starting at colorDelay does not make the first Update switch colour, because the check
        /// is strictly greater than. The switch happens once a little more time has built up.
        /// </summary>
        float colorInterp = colorDelay;

        //backgrounds
        Texture2D[] bgTextures;
        //story
        Texture2D[] storyImages;
        //full spritesheet
        Texture2D spriteSheet;

        #endregion

        #region Properties

        // Sprite batch and content manager
        public SpriteBatch SpriteBatch { get { return spriteBatch; } }

        // General purpose random
        public Random Random { get { return random; } }

        // Font
        public SpriteFont Font { get { return font; } }

        // Screen dimensions
        public int ScreenWidth { get { return screenWidth; } }
        public int ScreenHeight { get { return screenHeight; } }
        public Vector2 ScreenSize { get { return new Vector2(screenWidth, screenHeight); } }
        
        // Useful constants
        public Vector2 HalfPixel { get { return halfPixel; } }

        // Shader effect and render target
        public Effect MenuEffect { get { return menuEffect; } }
        public RenderTarget2D EffectRenderTarget { get { return effectRT; } }

        /// <summary>
        /// Gets or sets a value indicating whether the screen list is traced each update.
        /// </summary>
        public bool TraceEnabled
        {
            get { return traceEnabled; }
            set { traceEnabled = value; }
        }

        public static Color CustomColor
        {
            get
            {
                return customColor;
            }
        }

        #endregion

        #region Initialization
        public ScreenManager(Game game) : base(game) { }

        /// <summary>
        /// Initializes the screen manager component.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            random = new Random();
            // The theme starts from a random base colour. nextColor is always the colour after it,
            // wrapping from the last entry back to index 0.
            currentColorIndex = random.Next(0, baseColors.Length);
            currentColor = baseColors[currentColorIndex];
            nextColor = baseColors[(currentColorIndex + 1) % baseColors.Length];
            customColor = currentColor;

            isInitialized = true;
        }


        /// <summary>
        /// Load your graphics content.
        /// </summary>
        protected override void LoadContent()
        {
            // Load content belonging to the screen manager.
            ContentManager content = Game.Content;
            // This is a second ContentManager, separate from Game.Content. Level assets loaded
            // through it can be unloaded without dropping the menu font, textures or shader.
            missionContentManager = new ContentManager(Game.Services, "Content");

            spriteBatch = new SpriteBatch(GraphicsDevice);

            font = content.Load<SpriteFont>("Font/menufont");
            blankTexture = content.Load<Texture2D>("blank");

            quadRenderer = new QuadRenderComponent(Game);
            quadRenderer.Initialize();

            // Fixed screen size.
            screenWidth = 1920;
            screenHeight = 1080;
            // One half texel in normalized coordinates for the fixed 1920x1080 size, e.g. 0.5/1920
            // ≈ 0.00026 across. It has to be computed after the sizes are set.
            halfPixel = new Vector2(0.5f / ScreenWidth, 0.5f / ScreenHeight);

            // Menu shader effect
            menuEffect = content.Load<Effect>("Shaders/MenuEffect");
            // The render target matches the fixed size, not the actual back buffer.
            effectRT = new RenderTarget2D(GraphicsDevice, ScreenWidth, ScreenHeight);

            //load backgrounds
            bgTextures = new Texture2D[8];
            bgTextures[0] = content.Load<Texture2D>("Backgrounds/ConceptGround-detailed");
            bgTextures[1] = content.Load<Texture2D>("Backgrounds/ConceptHill1-detailed");
            bgTextures[2] = content.Load<Texture2D>("Backgrounds/ConceptHill2-detailed");
            bgTextures[3] = content.Load<Texture2D>("Backgrounds/ConceptHill3-detailed");
            bgTextures[4] = content.Load<Texture2D>("Backgrounds/ConceptHill4-detailed");
            bgTextures[5] = content.Load<Texture2D>("Backgrounds/City-1");
            bgTextures[6] = content.Load<Texture2D>("Backgrounds/City-2");
            bgTextures[7] = content.Load<Texture2D>("Backgrounds/City-3");

            //load story Images
            storyImages = new Texture2D[7];
            storyImages[0] = content.Load<Texture2D>("StoryImages/image01");
            storyImages[1] = content.Load<Texture2D>("StoryImages/image02");
            storyImages[2] = content.Load<Texture2D>("StoryImages/image03");
            storyImages[3] = content.Load<Texture2D>("StoryImages/image04");
            storyImages[4] = content.Load<Texture2D>("StoryImages/image05");
            storyImages[5] = content.Load<Texture2D>("StoryImages/image06");
            storyImages[6] = content.Load<Texture2D>("StoryImages/image07");
            
            //load fullSpriteSheet
            spriteSheet = content.Load<Texture2D>("FullSpriteSheet");
            // Screens added before the graphics device existed skip LoadContent in AddScreen, so
            // they are loaded here instead.
            foreach (GameScreen screen in screens)
            {
                screen.LoadContent();
            }
        }


        /// <summary>
        /// Unload your graphics content.
        /// </summary>
        protected override void UnloadContent()
        {
            foreach (GameScreen screen in screens)
            {
                screen.UnloadContent();
            }
        }

        /// <summary>
        /// Gets the content manager used for level content.
        /// </summary>
        public void GetLevelContentManager(out ContentManager content)
        {
            content = missionContentManager;
        }
        #endregion

        #region Update and Draw



        /// <summary>
        /// Update function of the screen manager.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Read the keyboard and gamepad.
            input.Update();

            // Update works on a snapshot of the stack. A screen that adds or removes screens
            // during its own Update therefore does not disturb the loop. RemoveScreen also takes
            // the screen out of this snapshot.
            screensToUpdate.Clear();

            foreach (GameScreen screen in screens)
                screensToUpdate.Add(screen);

            // When the game window is inactive, no screen gets input this frame.
            bool otherScreenHasFocus = !Game.IsActive;
            bool coveredByOtherScreen = false;

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            colorInterp += elapsed;
            // Every colorDelay seconds the theme moves one step around baseColors, wrapping at the
            // end.
            if(colorInterp > colorDelay)
            {
                colorInterp = 0;

                currentColorIndex = (currentColorIndex + 1) % (baseColors.Length);
                currentColor = baseColors[currentColorIndex];
                nextColor = baseColors[(currentColorIndex + 1) % (baseColors.Length)];
            }
            // colorInterp grows up to colorDelay seconds, so the Lerp amount runs 0..1 over the
            // cycle.
            customColor = Color.Lerp(currentColor, nextColor, colorInterp / colorDelay);

            // Loop as long as there are screens waiting to be updated.
            while (screensToUpdate.Count > 0)
            {
                // Pop the topmost screen off the waiting list.
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

                // Screens are handled from the top of the stack down, so the topmost screen is the
                // one that sees otherScreenHasFocus still false.
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                // Update the screen.
                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active)
                {
                    // If this is the first active screen we came across,
                    // give it a chance to handle input.
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);

                        // Only the first TransitionOn or Active screen reached from the top gets
                        // HandleInput in each frame.
                        otherScreenHasFocus = true;
                    }

                    // If this is an active non-popup, inform any subsequent
                    // screens that they are covered by it.
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }

            // Print debug trace?
            if (traceEnabled)
                TraceScreens();
        }

        /// <summary>
        /// Prints a list of all the screens, for debugging.
        /// </summary>
        void TraceScreens()
        {
            List<string> screenNames = new List<string>();

            foreach (GameScreen screen in screens)
                screenNames.Add(screen.GetType().Name);

            Debug.WriteLine(string.Join(", ", screenNames.ToArray()));
        }

        /// <summary>
        /// Tells each screen to draw itself.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens)
            {
                // Screens are drawn bottom to top in list order, so later screens paint over
                // earlier ones. Hidden screens are skipped entirely.
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;

                screen.Draw(gameTime);
            }
        }

        public void GetBackground(int index, out Texture2D texture)
        {
            // An out-of-range index gives null rather than throwing, so callers must handle a null
            // texture.
            if (index >= 0 && index < bgTextures.Length)
                texture = bgTextures[index];
            else
                texture = null;
        }

        public void GetStoryImage(int index, out Texture2D texture)
        {
            // Same range rule as GetBackground. The valid indices here are 0..6.
            if (index >= 0 && index < storyImages.Length)
            {
                texture = storyImages[index];
            }
            else
                texture = null;
        }

        public void GetSpriteSheet(out Texture2D texture)
        {
            texture = spriteSheet;
        }

        #endregion

        #region Public Methods


        /// <summary>
        /// Adds a new screen to the screen manager.
        /// </summary>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            // This clears any exit flag left over in case the screen instance is being added
            // again.
            screen.IsExiting = false;

            // If we have a graphics device, tell the screen to load content.
            if (isInitialized)
            {
                // Before Initialize has run, content loading is left to LoadContent.
                screen.LoadContent();
            }

            // The new screen goes on top of the stack, so it is updated first and drawn last.
            screens.Add(screen);
        }


        /// <summary>
        /// Removes a screen from the screen manager. You should normally
        /// use GameScreen.ExitScreen instead of calling this directly, so
        /// the screen can gradually transition off rather than just being
        /// instantly removed.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            // If we have a graphics device, tell the screen to unload content.
            if (isInitialized)
            {
                screen.UnloadContent();
            }

            screens.Remove(screen);
            // The screen is also dropped from the current update snapshot, so a screen removed
            // mid-frame is not updated later in the same frame.
            screensToUpdate.Remove(screen);
        }


        /// <summary>
        /// Expose an array holding all the screens. We return a copy rather
        /// than the real master list, because screens should only ever be added
        /// or removed using the AddScreen and RemoveScreen methods.
        /// </summary>
        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }

        /// <summary>
        /// Helper draws a translucent black fullscreen sprite, used for fading
        /// screens in and out, and for darkening the background behind popups.
        /// </summary>
        public void FadeBackBufferToBlack(float alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            spriteBatch.Begin();

            // Alpha scales the whole colour, including its alpha: 0 leaves the image as it is and
            // 1 gives solid black.
            spriteBatch.Draw(blankTexture,
                             new Rectangle(0, 0, viewport.Width, viewport.Height),
                             Color.Black * alpha);

            spriteBatch.End();
        }

        public void GetQuadRenderer(out QuadRenderComponent quadRenderer)
        {
            quadRenderer = this.quadRenderer;
        }

        #endregion
    }
}
