/*
 * Runs one skydiving mission screen: it loads the textures, shaders and render targets, builds the
 * clouds, spotlights and effect engines, and then steps and draws them every frame. LoadContent
 * must run before Update and Draw, because it creates every engine, queue and render target they
 * use. Update advances the shared clocks, runs the dialogue and missile queues, and decides
 * whether the mission succeeded or failed. It also runs the smoke update on a pool thread in
 * parallel with the world update and waits for it before returning. Draw builds the scene through
 * a chain of render targets and a final combine shader, then adds the objectives and the pause
 * fade on top. Static fields such as TotalTime, the screen size and the pause state let other
 * classes read this state without an instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SkyDiveGame.Text;
using System.Threading;

namespace SkyDiveGame
{
    /// <summary>
    /// Mission screen whose protected fields set the sky, clouds, spotlights and experience for a
    /// mission. LoadContent reads those fields, so they must be set before it runs.
    /// </summary>
    internal class GameplayScreen : GameScreen
    {
        // Background scroll constants
        private const float bgDifferential = .5f;
        /// <summary>
        /// Per-layer parallax factors, each half the one before. Each is multiplied by scale when
        /// the background layers are drawn.
        /// </summary>
        private const float bgSpeed1 = .5f;
        private const float bgSpeed2 = .25f;
        private const float bgSpeed3 = .125f;
        private const float bgSpeed4 = .0625f;
        private const float bgSpeed5 = .03125f;

        #region Fields

        /// <summary>
        /// Static, so every instance and the static Paused() share one value. Update sets it each
        /// frame from whether another screen covers this one.
        /// </summary>
        static private GameState gameState = GameState.NotLoaded;

        // Engine references
        protected Game game;
        protected ContentManager content;
        protected SpriteFont gameFont;
        /// <summary>
        /// Pause fade amount from 0 to 1, stepped by 1/32 per Update, so a full fade takes 32
        /// updates.
        /// </summary>
        private float pauseAlpha;

        #region Timing Constant
        /// <summary>
        /// Mission clock in whole milliseconds. It is static so GetTimeSeconds works without an
        /// instance, and the constructor resets it so a new mission starts at zero.
        /// </summary>
        public static float TotalTime = 0f;
        /// <summary>
        /// Length of the current frame in seconds, set at the top of Update and used as the time
        /// step for every engine.
        /// </summary>
        protected float immediateTime = 0f;
        #endregion

        // Multithread events
        private ManualResetEvent manualResetEvent;
        /// <summary>
        /// Bound to smokeEngine.Update in LoadContent and queued on the thread pool once per
        /// Update.
        /// </summary>
        private WaitCallback waitCallback;

        // Screen constants
        private Vector2 halfPixel;
        /// <summary>
        /// Width over height: 1920 / 1080 ≈ 1.778. The sky shader and the sun's x position use it.
        /// </summary>
        private float aspectRatio;
        /// <summary>
        /// Screen point at x = ScreenWidth / 2 and y = ScreenHeight / 4, which is (960, 270) at the
        /// fixed 1920×1080 size.
        /// </summary>
        public static Vector2 horizon;
        public static int ScreenWidth;
        public static int ScreenHeight;

        // General Topology
        public static readonly float scale = 2f;
        /// <summary>
        /// World Y grows downward, so altitudes are negative Y values and this boundary lies
        /// 1,200,000 units above zero.
        /// </summary>
        public static readonly float atmosphereBoundary = -1200000f;

        #region SpriteSheet areas

        // Sprite Sheet
        protected Texture2D fullSpriteSheetTexture;

        // Additional Images
        protected Texture2D pointLightTexture;
        protected Texture2D forceFieldTexture;
        protected Texture2D bgTexture1;
        protected Texture2D bgTexture2;
        protected Texture2D bgTexture3;
        protected Texture2D bgTexture4;
        protected Texture2D bgTexture5;
        private Texture2D rippleTexture;
        protected static Texture2D starTexture;

        /// <summary>
        /// Source rectangles, in pixels, of the sprites packed into the shared sprite sheet.
        /// Engines and spawns copy these areas to pick their frames.
        /// </summary>
        public static readonly Rectangle playerArea = new Rectangle(0, 0, 750, 300);
        public static readonly Rectangle cloudArea = new Rectangle(0, 300, 512, 256);
        public static readonly Rectangle smokeArea = new Rectangle(0, 556, 256, 128);
        public static readonly Rectangle explosionArea = new Rectangle(256, 556, 300, 50);
        public static readonly Rectangle chuteArea = new Rectangle(0, 684, 960, 192);
        public static readonly Rectangle missileArea = new Rectangle(256, 606, 20, 64);
        public static readonly Rectangle bulletArea = new Rectangle(276, 606, 128, 8);
        public static readonly Rectangle planeArea = new Rectangle(750, 150, 245, 481);
        public static readonly Rectangle healthArea = new Rectangle(276, 614, 2, 16);
        public static readonly Rectangle lightDiamondArea = new Rectangle(512, 364, 128, 128);
        public static readonly Rectangle spotLightPivotArea = new Rectangle(0, 876, 64, 64);
        public static readonly Rectangle spotLightArea = new Rectangle(64, 876, 64, 64);
        public static readonly Rectangle lightConeArea = new Rectangle(128, 876, 64, 64);
        public static readonly Rectangle playerWithChuteDeadArea = new Rectangle(450, 150, 150, 150);
        public static readonly Rectangle playerWithoutChuteDeadArea = new Rectangle(750, 0, 150, 150);
        #endregion

        #region Shaders

        /// <summary>
        /// Shaders loaded in LoadContent. GodRayEffect is loaded only when addGodRays is true, so
        /// it stays null otherwise.
        /// </summary>
        private Effect skyEffect;
        private Effect GBufferEffect;
        private Effect lightEffect;
        private Effect GodRayEffect;
        private Effect finalCombineEffect;
        private Effect rippleEffect;

        #endregion
        #region Render Targets

        /// <summary>
        /// Full-screen 1920×1080 targets. The scene is drawn into diffuseRT; finalRT holds the
        /// combined image only when god rays are on. lightRT is created and disposed with the
        /// others.
        /// </summary>
        private RenderTarget2D diffuseRT;
        private RenderTarget2D lightRT;
        private RenderTarget2D finalRT;

        #endregion

        // Quad
        private QuadRenderComponent quadRenderer;

        // Game Engines
        protected Plane plane;
        protected Player player;
        protected List<Spotlight> spotLights;
        protected Environment env;
        protected BulletEngine bulletEngine;
        protected ParticleEngine particleEngine;
        protected SmokeEngine smokeEngine;
        protected MissileEngine missileEngine;
        protected ExplosionEngine explosionEngine;
        /// <summary>
        /// Camera position saved at the end of Draw. DrawScene and DrawGodRays read it for the sun
        /// height, so the sun follows the camera one frame late.
        /// </summary>
        private Vector2 lastCameraPosition;
        protected ViewEngine viewEngine;
        protected Camera mainCamera;
        /// <summary>
        /// Queued missile launches: X and Y give the launch position and Z gives the time, compared
        /// against the seconds counter time, at which the missile fires.
        /// </summary>
        protected Queue<Vector3> missileBarrageQueue;
        private List<Objective> objectives;

        // Dialogue Queue
        protected Queue<int> dialogueTimeQueue;
        /// <summary>
        /// Paired with dialogueTimeQueue by order: each time entry that expires dequeues exactly
        /// one line from here.
        /// </summary>
        protected Queue<DialogueStruct> dialogueTextQueue;

        /// <summary>
        /// Index of the world element that custom text lines marked with position (-1, -1) are
        /// placed over. It defaults to 0 until SetCustomFollow changes it.
        /// </summary>
        private int customTextPositionIndex;

        #endregion

        #region Private Methods

        /// <summary>
        /// LoadContent replaces this instance. The same generator is passed by reference to the
        /// particle engine.
        /// </summary>
        protected Random random = new Random();
        /// <summary>
        /// Seconds since the mission began, summed from immediateTime. It drives the missile
        /// barrage, the spotlight sweeps and the ripple shader.
        /// </summary>
        protected float time = 0f;
        protected float dropTime = 0f;
        protected bool startDropping = false;
        /// <summary>
        /// Depth given to paratroopers by the first SpawnParatrooper overload. It drops by 0.001
        /// per spawn, so each new paratrooper gets a depth just below the last.
        /// </summary>
        protected float paraDepth = 0.51f;
        protected float planeDepth = 0.49f;

        /// <summary>
        /// Countdown in milliseconds after a successful landing before the mission ends: 10000 ms,
        /// about ten seconds.
        /// </summary>
        float endMissionTime = 10000f;

        /// <summary>
        /// While the player's health is zero, Update adds one random entry from this list at a
        /// random screen point on every frame.
        /// </summary>
        private string[] DeathReminders = {
            "You are dead",
            "GG",
            "Life == 0",
            "You have died",
            "Game Over",
            "You have failed",
            "Nice one",
            "Forever gone",
            "Pushing daisies",
            "DONE",
            "DEAD",
            "Future Zombie",
            "Malnourished",
            "Dead as a door nail",
            "Life is fleeting",
            "Dead broke",
            "Stopped living",
            "One Person Chamber",
            "Six feet under",
            "Final Resting",
            "The Deep Sleep",
            "Resting for now",
            "Out of phoenix downs",
            "You have been terminated",
            "Stiff city",
            "The eternal nap",
            "Body bagged",
            "Toe tagged",
            "Pay the piper",
            "Pine box palace",
            "Dirt nap",
            "Reaper's paradise",
            "Ghost town",
            "Bone garden",
            "Sleepin' with the fishes",
        };

        /// <summary>
        /// Seconds during which a failure condition has held. The count is never reset here, and
        /// above 5 the failed menu opens.
        /// </summary>
        protected float failedTime = 0f;

        /// <summary>
        /// Tints for the five background layers: red fades from 1 to 0.1 and alpha rises from 0.05
        /// to 0.25 from layer 1 to layer 5.
        /// </summary>
        protected Color bgInfo1 = new Color(1f, 0.1f, 0.05f, 0.05f);
        protected Color bgInfo2 = new Color(0.9f, 0.1f, 0.02f, 0.1f);
        protected Color bgInfo3 = new Color(0.4f, 0.1f, 0.015f, 0.15f);
        protected Color bgInfo4 = new Color(0.2f, 0.1f, 0.01f, 0.2f);
        protected Color bgInfo5 = new Color(0.1f, 0.1f, 0.005f, 0.25f);

        /// <summary>
        /// Returns whether or not the player is active in the world.
        /// </summary>
        public bool IsSpawned
        {
            get
            {
                // True only after SpawnPlayer runs. Until then, Update keeps the player glued to
                // the plane.
                return playerSpawned;
            }
        }

        protected int counter = 0;

        protected bool planeFired = false;

        /// <summary>
        /// Returns the current Altitude of the plane.
        /// </summary>
        public float PlaneAltitude
        {
            get
            {
                // Raw world Y of the plane. Up is negative Y, so the HUD shows -Y as the altitude.
                return plane.Position.Y;
            }
        }

        protected bool playerSpawned = false;

        Vector2 motionVector = Vector2.Zero;
        #endregion

        #region Protected Members
        /// <summary>
        /// Mission settings read by LoadContent and DrawScene. They must be set before LoadContent
        /// to take effect on the shaders, clouds and spotlights.
        /// </summary>
        protected bool addGodRays = false;
        protected float sunHeight = 10000f;
        protected float sunXpos = 0.5f;
        protected float AmbientLight = 0.8f;
        protected float BackgroundLight = 1f;
        protected float intensity = 0.5f;
        protected Color skyColor = Color.LightSkyBlue;
        protected float cloudLayer1 = 10300f;
        protected float cloudLayer2 = 4000f;
        /// <summary>
        /// Used both as the number of clouds in the layer and as the height range, in world units,
        /// of their random vertical jitter.
        /// </summary>
        protected float cloudDensity1 = 1f;
        protected float cloudDensity2 = 45;
        /// <summary>
        /// Amount of particles to spawn in
        /// </summary>
        protected int particles = 0;
        protected float starBrightness = 0f;
        /// <summary>
        /// Number of spotlights to create. With the default 0, none are made and the spotlight
        /// loops do nothing.
        /// </summary>
        protected int spotlightCount = 0;
        protected int spotlightHeight = 0;
        protected bool aaGun = false;
        protected float spotlightSpread = 3000f;
        /// <summary>
        /// Experience for a full-health finish. It is scaled by TotalHealth / 100 when the mission
        /// ends.
        /// </summary>
        protected int levelExperience = 100;
        protected float CustomCounter = 0f;
        /// <summary>
        /// The mission succeeds only when the number of complete objectives equals this count
        /// exactly.
        /// </summary>
        protected int objectivesRequiredForComplete = 1;
        /// <summary>
        /// Screen position of the first objective line. Each later objective sits 20 pixels lower.
        /// </summary>
        private Vector2 objectivePosition = new Vector2(800, 800);
        private Color FriendlyTeamColor = Color.LightGray;
        private Color EnemyTeamColor = Color.MediumVioletRed;
        private int linesShown = 0;
        #endregion

        #region Public Methods

        /// <summary>
        /// Constructor.
        /// </summary>
        public GameplayScreen()
        {
            // Fade-on and fade-off lengths used by the screen manager's transitions, which drive
            // TransitionAlpha in Draw.
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            missileBarrageQueue = new Queue<Vector3>();

            // Resets the static mission clock so dialogue and death checks start from zero for
            // this instance.
            TotalTime = 0f;

            dialogueTimeQueue = new Queue<int>();
            dialogueTextQueue = new Queue<DialogueStruct>();
        }

        /// <summary>
        /// Load any content needed for the GameScreen.
        /// </summary>
        public override void LoadContent()
        {
            game = ScreenManager.Game;

            objectives = new List<Objective>();

            // Creates the content manager only once, so a reload reuses the same manager.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            gameFont = content.Load<SpriteFont>("Font/gamefont");

            // Load Quad
            quadRenderer = new QuadRenderComponent(ScreenManager.Game);
            // Registered with the game as a component; UnloadContent removes it again.
            ScreenManager.Game.Components.Add(quadRenderer);

            // Make sure to draw in the intended dimensions
            ScreenHeight = 1080;
            ScreenWidth = 1920;
            // Half a texel in texture coordinates, 0.5/1920 ≈ 0.00026 by 0.5/1080 ≈ 0.00046. It is
            // passed to the shaders that sample full-screen targets.
            halfPixel.X = 0.5f / ScreenWidth;
            halfPixel.Y = 0.5f / ScreenHeight;
            aspectRatio = (float)ScreenWidth / ScreenHeight;

            viewEngine = new ViewEngine(ScreenManager.Game);

            horizon.X = ScreenWidth / 2;
            horizon.Y = ScreenHeight / 4;

            // Load Camera
            mainCamera = new Camera(Vector2.Zero, 0.1f, ScreenWidth, ScreenHeight);
            // Follow is an index into the environment. Update moves the camera to the element at
            // this index each frame.
            mainCamera.Follow = 0;

            // Offset camera
            lastCameraPosition = horizon;

            env = new Environment(ScreenManager.GraphicsDevice);

            // Places the sound listener at the camera before the first Update. Update moves it
            // every frame after that.
            SoundEngine.ListenerPosition = mainCamera.Position;
            SoundEngine.ListenerVelocity = Vector2.One;

            // Load our sprite Content
            ScreenManager.GetSpriteSheet(out fullSpriteSheetTexture);
            pointLightTexture = content.Load<Texture2D>("PointLight");
            forceFieldTexture = content.Load<Texture2D>("ForceField");
            rippleTexture = content.Load<Texture2D>("waterfall");

            // Create Bullet Engine
            bulletEngine = new BulletEngine(ref fullSpriteSheetTexture);

            // Load pre-generated star texture
            if (starTexture == null)
            {
                starTexture = new Texture2D(game.GraphicsDevice, ScreenWidth, ScreenHeight, false, SurfaceFormat.Color);
                GenerateStars(19000);
            }

            skyEffect = content.Load<Effect>("Shaders/Sky");
            GBufferEffect = content.Load<Effect>("Shaders/GBuffer");
            lightEffect = content.Load<Effect>("Shaders/Light");
            if (addGodRays)
                GodRayEffect = content.Load<Effect>("Shaders/GodRays");
            finalCombineEffect = content.Load<Effect>("Shaders/FinalCombine");
            rippleEffect = content.Load<Effect>("Shaders/Ripple");

            //Set initial variables
            skyEffect.Parameters["AtmosphereColor"].SetValue(skyColor.ToVector3());
            // Sets the shader parameters that stay fixed for the mission; DrawScene sets the
            // parameters that change per frame.
            rippleEffect.Parameters["Wind"].SetValue(Environment.wind * 10f);
            rippleEffect.Parameters["Ripple"].SetValue(rippleTexture);
            rippleEffect.Parameters["SkyColor"].SetValue(skyColor.ToVector4());
            rippleEffect.Parameters["Light"].SetValue(BackgroundLight);
            if (addGodRays)
            {
                GodRayEffect.Parameters["gIntensity"].SetValue(intensity);
                GodRayEffect.Parameters["QuadTexelOffsets"].SetValue(halfPixel);
            }
            finalCombineEffect.Parameters["halfPixel"].SetValue(halfPixel);
            lightEffect.Parameters["Ambient"].SetValue(AmbientLight);
            skyEffect.Parameters["SkyColor"].SetValue(skyColor.ToVector3());
            skyEffect.Parameters["AspectRatio"].SetValue(aspectRatio);
            skyEffect.Parameters["StarBrightness"].SetValue(starBrightness);
            skyEffect.Parameters["Screen"].SetValue(new Vector2(ScreenWidth, ScreenHeight));
            skyEffect.Parameters["StarTexture"].SetValue(starTexture);

            // Load our Render Targets
            diffuseRT = new RenderTarget2D(ScreenManager.GraphicsDevice, ScreenWidth, ScreenHeight, false, SurfaceFormat.Color, DepthFormat.None);
            lightRT = new RenderTarget2D(ScreenManager.GraphicsDevice, ScreenWidth, ScreenHeight, false, SurfaceFormat.Color, DepthFormat.None);
            finalRT = new RenderTarget2D(ScreenManager.GraphicsDevice, ScreenWidth, ScreenHeight, false, SurfaceFormat.Color, DepthFormat.None);

            // Create player
            player = new Player(ScreenManager.Game, new Vector2(0f, 0f), new Vector2(0f, 0f), 0f, ref fullSpriteSheetTexture, ref forceFieldTexture, ref content);

            random = new Random();

            FallingObject cloud;
            // Builds the high cloud layer. With cloudDensity1 = 1 this makes one cloud at x = 0
            // and y between -10300 and -10299.
            for (int i = 0; i < cloudDensity1; i++)
            {
                // Depth is drawn from [0, 0.98). Clouds above 0.5 are passed to AddCloud with
                // true, so the layer splits into two groups by depth.
                float depth = (float)random.NextDouble() * 0.98f;
                cloud = new FallingObject(new Vector2(8 * i, -cloudLayer1 + ((random.Next(1000) / 1000f) * cloudDensity1)), Environment.gravity, 0f, ref fullSpriteSheetTexture);
                cloud.Depth = depth;
                cloud.MaxSpeed = Environment.wind.X;
                cloud.FollowHorizon = true;
                cloud.Scale = 5f + ((float)random.NextDouble() * 5f);
                // random.Next(0, 2) returns 0 or 1, so each axis picks one half of cloudArea. That
                // selects one of four 256×128 cloud sprites starting at x 0 or 256 and y 300 or
                // 428.
                cloud.Rectangle = new Rectangle(cloudArea.X + ((random.Next(0, 2)) * (cloudArea.Width >> 1)),
                    cloudArea.Y + ((random.Next(0, 2)) * (cloudArea.Height >> 1)),
                    cloudArea.Width >> 1,
                    cloudArea.Height >> 1);

                env.AddCloud(cloud, depth > 0.5f);
            }
            // Builds the low cloud layer: 45 clouds spaced 45 units apart from x = 0 to x = 1980,
            // near y = -4000.
            for (int i = 0; i < cloudDensity2; i++)
            {
                float depth = (float)random.NextDouble() * 0.98f;
                cloud = new FallingObject(new Vector2(45 * i, -cloudLayer2 + ((random.Next(1000) / 1000f) * cloudDensity2)), Environment.gravity, 0f, ref fullSpriteSheetTexture);
                cloud.Depth = depth;
                cloud.MaxSpeed = Environment.wind.X;
                cloud.FollowHorizon = true;
                cloud.Scale = 5f + ((float)random.NextDouble() * 5f);
                cloud.Rectangle = new Rectangle(cloudArea.X + ((random.Next(0, 2)) * (cloudArea.Width >> 1)),
                    cloudArea.Y + ((random.Next(0, 2)) * (cloudArea.Height >> 1)),
                    cloudArea.Width >> 1,
                    cloudArea.Height >> 1);

                env.AddCloud(cloud, depth > 0.5f);
            }
            // Sorts the clouds once after all have been added, so both loops must finish first.
            env.SortClouds();

            spotLights = new List<Spotlight>();
            // Places the spotlights spotlightSpread units apart along x at height
            // -spotlightHeight. An AAGun replaces each plain Spotlight when aaGun is set.
            for (int i = 0; i < spotlightCount; i++)
            {
                if (aaGun)
                    spotLights.Add(new AAGun(new Vector2(spotlightSpread * i, -spotlightHeight), i, AmbientLight, ref fullSpriteSheetTexture, Spotlight.SpotLightStatus.Sweeping));
                else
                    spotLights.Add(new Spotlight(new Vector2(spotlightSpread * i, -spotlightHeight), i, AmbientLight, ref fullSpriteSheetTexture, Spotlight.SpotLightStatus.Sweeping));
            }

            particleEngine = new ParticleEngine(particles, ScreenWidth, ScreenHeight, ref random, ref pointLightTexture);
            smokeEngine = new SmokeEngine(new Vector2(1, -3), ref fullSpriteSheetTexture);
            missileEngine = new MissileEngine(ref fullSpriteSheetTexture);
            explosionEngine = new ExplosionEngine(ref fullSpriteSheetTexture);

            // Starts unsignaled. Update resets it before each smoke job and waits on it at the end
            // of the frame.
            manualResetEvent = new ManualResetEvent(false);
            waitCallback = new WaitCallback(smokeEngine.Update);

            GC.Collect();
            gameState = GameState.Running;
            // Resets the game clock so the time spent loading is not reported as the first frame's
            // elapsed time.
            ScreenManager.Game.ResetElapsedTime();
        }

        private void GenerateStars(int starCount)
        {
            // Ten base star colors. Each star takes one at random.
            int variety = 10;
            Color[] gradients = new Color[variety];
            for (int i = 0; i < variety; i++)
                gradients[i] = new Color();
            gradients[0] = Color.Lavender;
            gradients[1] = Color.Indigo;
            gradients[2] = Color.Ivory;
            gradients[3] = Color.LightBlue;
            gradients[4] = Color.MidnightBlue;
            gradients[5] = Color.BlueViolet;
            gradients[6] = Color.CornflowerBlue;
            gradients[7] = Color.AliceBlue;
            gradients[8] = Color.Honeydew;
            gradients[9] = Color.Tan;

            int falloff = 7;
            Color[] cbuffer = new Color[ScreenWidth * ScreenHeight];
            float[] bbuffer = new float[ScreenWidth * ScreenHeight];
            // Falloff table for a 7-pixel radius. Summation(7) = 28 entries; the largest index
            // used, i + 2j with i = j = 6, is 18.
            float[] falloffs = new float[Summation(falloff)];
            float r2 = falloff * falloff;
            for (int i = 0; i < falloff; i++)
            {
                for (int j = i; j < falloff; j++)
                {
                    float r = (i * i) + (j * j);
                    // Entry (i, j) with i ≤ j is 1 - (i² + j²)/49, clamped to [0, 1] and halved
                    // when both offsets are nonzero. For example, (0, 0) gives 1 at index 0, and
                    // (1, 1) gives (1 - 2/49) × 0.5 ≈ 0.48 at index 3.
                    falloffs[i + (j << 1)] = MathHelper.Clamp(1 - (r / r2), 0f, 1f) * ((i > 0 && j > 0) ? 0.5f : 1f);
                }
            }

            for (int i = 0; i < starCount; i++)
            {
                Color basecolor = gradients[random.Next(0, variety)];
                int ux = random.Next(0, ScreenWidth);
                int uy = random.Next(0, ScreenHeight);
                // Raising a uniform value to the fourth power makes most stars dim: 0.5 becomes
                // 0.0625, and only values near 1 stay bright.
                float starIntensity = (float)random.NextDouble();
                starIntensity *= starIntensity;
                starIntensity *= starIntensity;

                // Spreads each star over a 13×13 window centred on it, skipping pixels that fall
                // outside the texture bounds.
                for (int y = -6; y < 7; y++)
                    for (int x = -6; x < 7; x++)
                    {
                        int ox = ux + x;
                        int oy = uy + y;
                        if (ox > 0 && oy > 0 && ox < ScreenWidth && oy < ScreenHeight)
                        {
                            int x2 = Math.Abs(x);
                            int y2 = Math.Abs(y);

                            int index = ox + (oy * ScreenWidth);
                            Color pastcolor = cbuffer[index];
                            float pastbrightness = bbuffer[index];

                            // Looks up the table by the smaller and larger absolute offsets, so
                            // all eight symmetric positions around the star get the same
                            // brightness.
                            float brightness = starIntensity * falloffs[Math.Abs(Math.Min(x2, y2)) + ((Math.Abs(Math.Max(x2, y2))) << 1)];

                            Color newcolor = basecolor * brightness;

                            // Blends the colors weighted by brightness. For the first star on a
                            // pixel the past brightness is 0, so the ratio is 1 and the new color
                            // replaces the old; later stars mix in by their share of the total
                            // brightness.
                            cbuffer[index] = Color.Lerp(pastcolor, newcolor, brightness / (brightness + pastbrightness));
                            bbuffer[index] += brightness;
                        }
                    }
            }
            // Uploads the whole color buffer once, after every star has been accumulated.
            starTexture.SetData(cbuffer);
        }

        protected float GetCustomCounter()
        {
            return CustomCounter;
        }

        private int Summation(int n)
        {
            // Returns n(n+1)/2 for n ≥ 0, so 7 gives 28, 0 gives 0, and negative n gives 0.
            if (n < 0)
                return 0;
            int sum = n;
            while (--n > 0)
                sum += n;
            return sum;
        }

        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            // Undoes the component registration from LoadContent, then releases the loaded assets
            // and this screen's render targets and event.
            ScreenManager.Game.Components.Remove(quadRenderer);
            // Unload Content
            if (content != null)
            {
                content.Unload();
                content.Dispose();
            }

            SoundEngine.Clear();

            // Unload RenderTargets
            diffuseRT.Dispose();
            lightRT.Dispose();
            finalRT.Dispose();
            manualResetEvent.Dispose();
        }

        /// <summary>
        /// Get ready to start dropping
        /// </summary>
        public void StartDropping()
        {
            // Only sets the flag; derived missions read startDropping.
            startDropping = true;
        }

        /// <summary>
        /// Places the paratrooper up to 10 units to either side of the plane, moving at 80% of the
        /// plane's velocity. Team 0 is tinted with the friendly color, team 1 with the enemy color,
        /// and any other value is drawn white.
        /// </summary>
        protected void SpawnParatrooper(ref Plane plane, int team, out Paratrooper para)
        {
            para = new Paratrooper(ref content, plane.Position + new Vector2(random.Next(-10, 10), 0f), plane.Velocity * .8f, 90f, ref fullSpriteSheetTexture, ref forceFieldTexture);
            para.Team = team;
            para.Depth = paraDepth;
            paraDepth -= 0.001f;
            switch (team)
            {
                case 0:     // Friendly
                    para.Color = FriendlyTeamColor;
                    break;
                case 1:     // Enemy
                    para.Color = EnemyTeamColor;
                    break;
                default:    // Dead
                    para.Color = Color.White;
                    break;
            }
            env.Add(para);
        }

        /// <summary>
        /// Same as the first overload, but with a caller-supplied texture, frame count and mass.
        /// Depth comes from NextParaDepth, which returns 0.5, instead of the decreasing paraDepth.
        /// </summary>
        protected void SpawnParatrooper(ref Plane plane, ref Texture2D texture, int textureFrames, float mass, int team, out Paratrooper para)
        {
            para = new Paratrooper(ref content, plane.Position + new Vector2(random.Next(-10, 10), 0f), plane.Velocity * .8f, mass, ref texture,
                ref fullSpriteSheetTexture, ref forceFieldTexture, textureFrames);
            para.Team = team;
            para.Depth = NextParaDepth();
            switch (team)
            {
                case 0:     // Friendly
                    para.Color = FriendlyTeamColor;
                    break;
                case 1:     // Enemy
                    para.Color = EnemyTeamColor;
                    break;
                default:    // Dead
                    para.Color = Color.White;
                    break;
            }
            env.Add(para);
        }

        /// <summary>
        /// Drops the player from the plane at 80% of its velocity on team 0. Setting playerSpawned
        /// stops Update from pinning the player to the plane.
        /// </summary>
        protected void SpawnPlayer(ref Plane plane, float mass)
        {
            player.Position = plane.Position;
            player.Velocity = plane.Velocity * .8f;
            player.Mass = mass;
            player.Team = 0;
            player.Depth = NextParaDepth();
            env.Add(player);
            playerSpawned = true;
        }

        protected float NextPlaneDepth()
        {
            return 0.5f;
        }

        protected float NextParaDepth()
        {
            return 0.5f;
        }

        protected void AddObjective(string description, out Objective objective)
        {
            // Stacks objectives 20 pixels apart from objectivePosition: the third objective added
            // lands at (800, 840).
            objectives.Add(objective = new Objective(description, objectivePosition + Vector2.UnitY * 20f * objectives.Count));
        }

        protected void AddObjective(string description, bool visible, out Objective objective)
        {
            objectives.Add(objective = new Objective(description, objectivePosition + Vector2.UnitY * 20f * objectives.Count));
            objective.Visible = visible;
        }

        /// <summary>
        /// Overload that adds a float trigger, a total count and a post description, which are
        /// passed to the Objective constructor.
        /// </summary>
        protected void AddObjective(string description, bool visible, out Objective objective, TriggerFloatDelegate floatDelegate, int totalCount, string postDescription)
        {
            objectives.Add(objective = new Objective(description, objectivePosition + Vector2.UnitY * 20f * objectives.Count, floatDelegate, totalCount, postDescription));
            objective.Visible = visible;
        }

        public static float GetTimeSeconds()
        {
            // Converts the millisecond clock to seconds: 12500 ms gives 12.5.
            return TotalTime * 0.001f;
        }

        private void EndMission(bool success, int timeout)
        {
        }

        /// <summary>
        /// Update the GameScreen's logic
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="otherScreenHasFocus"></param>
        /// <param name="coveredByOtherScreen"></param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Passes false for covered to the base update; the real covered flag still drives the
            // pause fade and gameState below.
            base.Update(gameTime, otherScreenHasFocus, false);

            // Uses the whole milliseconds of the frame time, whole seconds included.
            immediateTime = (int)gameTime.ElapsedGameTime.TotalMilliseconds / 1000f;

            // Gradually fade in or out depending on whether we are covered by the pause screen.
            if (coveredByOtherScreen)
            {
                // Steps the pause fade by 1/32 per update, held between 0 and 1.
                pauseAlpha = Math.Min(pauseAlpha + 1f / 32, 1);
                gameState = GameState.Paused;
            }
            else
            {
                pauseAlpha = Math.Max(pauseAlpha - 1f / 32, 0);
                gameState = GameState.Running;
            }

            if (IsActive)
            {
                // Adds the frame time in whole milliseconds, only while the screen is active, so
                // time spent paused does not count.
                TotalTime += (int)gameTime.ElapsedGameTime.TotalMilliseconds;

                if (player != null && player.TotalHealth == 0f)
                {
                    TextEngine.AddCustom(DeathReminders[random.Next(0, DeathReminders.Length)],new Vector2(random.Next(50,1800),random.Next(50,900)));
                }

                #region Set HUD
                    // Before the drop, the HUD shows the plane's altitude, which is -Y because up
                    // is negative Y.
                    if (!playerSpawned && player != null) player.SetHUDAltitude(-plane.Position.Y);
                #endregion

                if (player != null && !playerSpawned)
                {
                    if(plane != null)
                    {
                        player.Position = plane.Position;
                        player.Velocity = plane.Velocity;
                    }
                }

                #region Dialogue Updating
                // Plays every dialogue line whose scheduled millisecond time has passed. Several
                // lines can play in one frame if the clock jumped past them.
                while (dialogueTimeQueue.Count > 0 && TotalTime > dialogueTimeQueue.Peek())
                {
                    dialogueTimeQueue.Dequeue();
                    Dialogue();
                }
                #endregion

                #region Check for death/end of mission
                int completed = 0;
                bool failed = false;
                // Counts complete objectives and flags any failure before updating each objective,
                // so the counts reflect the state from before this frame's Update.
                foreach (Objective objective in objectives)
                {
                    if (objective.IsComplete())
                        completed++;
                    if (objective.IsFailed())
                        failed = true;
                    objective.Update();
                }

                // endMissionTime is only decreased once the other checks pass, by the frame's
                // milliseconds.
                if (completed == objectivesRequiredForComplete && player.GetAltitude() == 0f && (endMissionTime -= (int)gameTime.ElapsedGameTime.TotalMilliseconds) < 0)
                {
                    SoundEngine.Clear();
                    // Scales the reward by health: with levelExperience 100 and TotalHealth 75,
                    // the player gains 75.
                    player.AddExperience((int)((levelExperience * player.TotalHealth) / 100f));
                    GameStateManagementGame.PlayerOneID.HighestVelocity = player.HighestVelocity;
                    GameStateManagementGame.PlayerOneID.HighestGForce = player.HighestGForce;

                    GameStateManagementGame.StorageRequest = StorageRequestState.SaveRequested;
                    LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen());
                }

                // Failure time accrues while an objective has failed, the player is dead, or the
                // player has reached Y > -1, near the ground, without the required objectives.
                if (failed || (player != null && player.TotalHealth == 0f) || (completed != objectivesRequiredForComplete && player.Position.Y > -1))
                {
                    // Adds seconds, so the check below opens the failed menu once more than five
                    // seconds of failure have accumulated.
                    failedTime += immediateTime;
                }

                if (failedTime > 5)
                {
                    SoundEngine.Clear();
                    GameStateManagementGame.StorageRequest = StorageRequestState.SaveRequested;
                    this.ScreenManager.AddScreen(new FailedMenuScreen(), ControllingPlayer);
                }
                #endregion

                #region Fire from plane
                if (Keyboard.GetState().IsKeyDown(Keys.U))
                {
                    // planeFired latches on the first frame U is held, so each press fires one
                    // bullet and one missile. It clears when the key is released.
                    if (!planeFired)
                    {
                        planeFired = true;
                        BulletEngine.Add(plane.Position, plane.Velocity + new Vector2(0f, 1000f), Sounds.Explosion, plane.IDNumber);
                        missileEngine.Add<Player>(plane.Position, plane.Velocity, plane.Velocity, true, ref player);
                    }
                }
                else
                    planeFired = false;
                #endregion

                time += immediateTime;
                dropTime += immediateTime;
                // Moves the camera to the followed environment element; motionVector receives the
                // camera motion, which drives the particles.
                mainCamera.Update(env.Element(mainCamera.Follow).Position, out motionVector);
                particleEngine.Update(ref random, motionVector);

                // The offset passed is the screen centre minus the camera position, minus the
                // player's velocity.
                missileEngine.Update(immediateTime, new Vector2(-mainCamera.Position.X + (ScreenWidth >> 1), -mainCamera.Position.Y + (ScreenHeight >> 1)) - player.Velocity);

                // Launches every queued barrage missile whose Z time, in seconds, has passed,
                // firing upward (-Y) from the queued position.
                while (missileBarrageQueue.Count > 0 && time > missileBarrageQueue.Peek().Z)
                {
                    Vector3 queued = missileBarrageQueue.Dequeue();
                    Vector2 position = new Vector2();
                    position.X = queued.X;
                    position.Y = queued.Y;
                    missileEngine.Add<Player>(position, Vector2.Zero, -Vector2.UnitY, true, ref player);
                }

                // Clears the event before queuing the smoke job, so a signal left from the last
                // frame cannot let WaitOne below return early.
                manualResetEvent.Reset();
                smokeEngine.SetElapsed(immediateTime);
                smokeEngine.SetCamera(mainCamera.Position);
                smokeEngine.SetManualResetEvent(ref manualResetEvent);
                // Smoke runs on a pool thread while the environment, bullets and explosions update
                // below.
                ThreadPool.QueueUserWorkItem(waitCallback);

                env.Update(immediateTime);
                env.CollisionDetection(ref bulletEngine, ref player);
                env.CollisionDetection(ref player);
                env.AssignNearestParatroopers(ref player);

                bulletEngine.Update(immediateTime);

                explosionEngine.Update();

                LinkedList<Explosion> damages;
                // Reads the frame's explosion damage, applies it to the world, then clears it. The
                // clear must follow the collision pass so each explosion damages only once.
                ExplosionEngine.GetExplosionDamage(out damages);
                env.CollisionDetection(ref damages);
                ExplosionEngine.ClearExplosionDamage();

                SoundEngine.ListenerPosition = -mainCamera.Position;
                // The listener moves with the player if one exists, otherwise with the plane, and
                // stays still when neither exists. Spotlights are aimed at the player only in the
                // player branch.
                if (plane == null && player == null)
                    SoundEngine.ListenerVelocity = Vector2.Zero;
                else if (player != null)
                {
                    SoundEngine.ListenerVelocity = player.Velocity;
                    foreach (Spotlight spotLight in spotLights)
                        spotLight.SetTarget<Player>(ref player);
                }
                else
                    SoundEngine.ListenerVelocity = plane.Velocity;

                for (int i = 0; i < spotLights.Count; i++)
                    spotLights[i].Update(time);

                // Wait until the SmokeEngine has finished updating.
                manualResetEvent.WaitOne();
            }
        }

        /// <summary>
        /// Respond to user input
        /// </summary>
        /// <param name="input"></param>
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.
            int playerIndex = (int)ControllingPlayer.Value;

            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

            // The game pauses either if the user presses the pause button, or if
            // they unplug the active gamepad. This requires us to keep track of
            // whether a gamepad was ever plugged in, because we don't want to pause
            // on PC if they are playing with a keyboard and have no gamepad at all!
            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                       input.GamePadWasConnected[playerIndex];

            if (input.IsPauseGame(ControllingPlayer) || gamePadDisconnected)
            {
                ScreenManager.AddScreen(new PauseMenuScreen(), ControllingPlayer);
            }
        }

        /// <summary>
        /// Shows one queued line per call. Custom lines go to the custom text layer at their own
        /// position; any other module ID is passed to TextEngine.Add.
        /// </summary>
        protected void Dialogue()
        {
            #region Queue Dequeueing and assignment
            if (dialogueTextQueue.Count > 0) //Checks that there is something to read
            {
                DialogueStruct line = dialogueTextQueue.Dequeue();
                if (line.ModuleID == TextModuleID.Custom)
                {
                    // A position of (-1, -1) marks a line to be placed over the followed world
                    // element, offset by the camera. A negative follow index turns this off and
                    // uses the position as given.
                    if (customTextPositionIndex >= 0 && line.Position == -Vector2.One)
                    {
                        Vector2 position = env.Element(customTextPositionIndex).Position + mainCamera.Position;
                        TextEngine.AddCustom(line.Text, position);
                    }
                    else
                        TextEngine.AddCustom(line.Text, line.Position);
                }
                else
                    TextEngine.Add(line.Text, line.ModuleID);

                linesShown++;
            }
            #endregion
        }

        /// <summary>
        /// A negative index makes later (-1, -1) custom lines use that literal position instead of
        /// following an element.
        /// </summary>
        protected void SetCustomFollow(int index)
        {
            customTextPositionIndex = index;
        }

        public static bool Paused()
        {
            // Static, so sprites and engines can check for pause without a reference to the
            // screen.
            return gameState == GameState.Paused;
        }
        #endregion

        #region Draw

        /// <summary>
        /// Draws our game
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            Viewport view;
            RenderTarget2D semifinalRT;

            int viewFlags = 0;

            // Bit 0x01 of the returned flags means the scene should be rendered into semifinalRT
            // and copied to the view bounds. Without it, only the objectives and the fade are
            // drawn.
            viewFlags |= viewEngine.GetRenderTarget(ViewPosition.Mid, out semifinalRT, out view);

            if ((viewFlags & 0x01) == 0x01) DrawScene(ref semifinalRT, ref mainCamera, ref spriteBatch);

            // When the game is rescaling, output goes to the game's high-quality target; otherwise
            // it goes to the back buffer.
            if (GameStateManagementGame.needsRescaling)
            {
                ScreenManager.GraphicsDevice.SetRenderTarget(GameStateManagementGame.HighQualityRT);
            }
            else
            {
                ScreenManager.GraphicsDevice.SetRenderTarget(null);
            }

            spriteBatch.Begin();
            if ((viewFlags & 0x01) == 0x01) spriteBatch.Draw(semifinalRT, view.Bounds, Color.White);

            foreach (Objective objective in objectives)
                objective.Draw(ref spriteBatch, ref gameFont);
            spriteBatch.End();

            base.Draw(gameTime);

            // With the screen fully on (TransitionAlpha 1) and fully paused (pauseAlpha 1), the
            // fade is Lerp(0, 1, 0.5) = 0.5, a half darkening.
            if (TransitionPosition > 0 || pauseAlpha > 0)
            {
                float alpha = MathHelper.Lerp(1f - TransitionAlpha, 1f, pauseAlpha / 2);

                ScreenManager.FadeBackBufferToBlack(alpha);
            }
            // Saved after drawing, so the next frame's sun and god-ray positions use this frame's
            // camera.
            lastCameraPosition = mainCamera.Position;
        }

        private void DrawScene(ref RenderTarget2D semiFinalRT, ref Camera camera, ref SpriteBatch spriteBatch)
        {
            GraphicsDevice graphicsDevice = ScreenManager.GraphicsDevice;

            graphicsDevice.SetRenderTargets(new RenderTargetBinding(diffuseRT));

            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.Black, 0, 1);

            Vector2 pos = camera.Position;
            float height = lastCameraPosition.Y;
            float effect = 0.003f;
            // Sun height as a fraction of the screen. With the starting height 270: (10000 + 270)
            // × 2 × 0.003 + 270 = 331.62, and 331.62 / 1080 ≈ 0.307, so SunScreenPos.y = 1 - 0.307
            // ≈ 0.693.
            float textureHeight = (((sunHeight + height) * scale * effect + horizon.Y) / ScreenHeight);

            skyEffect.CurrentTechnique = skyEffect.Techniques[0];
            skyEffect.Parameters["Altitude"].SetValue(-pos.Y);
            skyEffect.Parameters["SunPos"].SetValue(new Vector2(sunXpos * aspectRatio, sunHeight));
            skyEffect.Parameters["SunScreenPos"].SetValue(new Vector2(sunXpos * aspectRatio, 1f - textureHeight));
            skyEffect.Parameters["CamPos"].SetValue(pos);
            skyEffect.Parameters["Ceiling"].SetValue(cloudLayer1);
            skyEffect.Techniques[0].Passes[0].Apply();
            // Draws the sky as a full-screen quad from (-1, -1) to (1, 1) into diffuseRT before
            // any sprites.
            quadRenderer.Render(Vector2.One * -1, Vector2.One);

            rippleEffect.CurrentTechnique = rippleEffect.Techniques[0];
            rippleEffect.Parameters["Time"].SetValue(time);
            rippleEffect.CurrentTechnique.Passes[0].Apply();

            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, rippleEffect);
            // Layers move at (scale × factor) times the camera Y, so far layers shift less.
            if (bgTexture1 != null)
                spriteBatch.Draw(bgTexture1, new Vector2(0, (int)(pos.Y - bgTexture1.Height) * (scale * bgDifferential) + 100f), new Rectangle(0, 0, bgTexture1.Width, bgTexture1.Height), bgInfo1, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.5f);
            if (bgTexture2 != null)
                spriteBatch.Draw(bgTexture2, new Vector2(0, (int)(pos.Y - bgTexture2.Height) * (scale * bgSpeed2) + 50f), new Rectangle(0, 0, bgTexture2.Width, bgTexture2.Height), bgInfo2, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.4f);
            if (bgTexture3 != null)
                spriteBatch.Draw(bgTexture3, new Vector2(0, (int)(pos.Y - bgTexture3.Height) * (scale * bgSpeed3) + 25f), new Rectangle(0, 0, bgTexture3.Width, bgTexture3.Height), bgInfo3, 0f, Vector2.Zero, 
                    GameStateManagementGame.PlayerOneID.CurrentMission == 6 ? 2f : 1f, SpriteEffects.None, 0.3f);
            if (bgTexture4 != null)
                spriteBatch.Draw(bgTexture4, new Vector2(0, (int)(pos.Y - bgTexture4.Height) * (scale * bgSpeed4) + 12.5f), new Rectangle(0, 0, bgTexture4.Width, bgTexture4.Height), bgInfo4, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.2f);
            if (bgTexture5 != null)
                spriteBatch.Draw(bgTexture5, new Vector2(0, (int)(pos.Y - bgTexture5.Height) * (scale * bgSpeed5) + 6.25f), new Rectangle(0, 0, bgTexture5.Width, bgTexture5.Height), bgInfo5, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.1f);
            spriteBatch.End();

            lightEffect.CurrentTechnique = lightEffect.Techniques[0];
            // Immediate mode applies the light shader as each sprite is drawn. The calls run
            // back-to-front: back clouds, world, smoke, missiles, bullets, particles, spotlight
            // bases, then front clouds.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, lightEffect);
            env.DrawCloudBG(ref pos, ref spriteBatch);
            env.Draw(pos, ref spriteBatch);
            smokeEngine.Draw(ref pos, ref spriteBatch);
            missileEngine.Draw(ref spriteBatch, ref pos);
            bulletEngine.Draw(pos, ref spriteBatch);
            particleEngine.Draw(ref spriteBatch);
            foreach (Spotlight spotlight in spotLights)
                spotlight.DrawBase(ref pos, ref spriteBatch);
            env.DrawCloudFG(ref pos, ref spriteBatch);
            spriteBatch.End();

            // With god rays on, the combine writes to finalRT so the god-ray pass can read it.
            // Otherwise it writes straight to the view's target.
            if (addGodRays)
                graphicsDevice.SetRenderTarget(finalRT);
            else
                graphicsDevice.SetRenderTarget(semiFinalRT);

            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.Black, 0, 1);

            finalCombineEffect.CurrentTechnique = finalCombineEffect.Techniques[0];
            finalCombineEffect.Parameters["ScreenTexture"].SetValue(diffuseRT);

            // Tunnel strength follows the player's g-force effect and is forced to 1 when health
            // is zero.
            float tunnelAmount = player.GForceEffect;

            if (player.TotalHealth == 0f)
                tunnelAmount = 1f;

            finalCombineEffect.Parameters["TunnelAmount"].SetValue(tunnelAmount);

            finalCombineEffect.Techniques[0].Passes[0].Apply();
            quadRenderer.Render(Vector2.One * -1, Vector2.One);



            // God rays
            if (addGodRays)
            {
                graphicsDevice.SetRenderTarget(semiFinalRT);
                DrawGodRays(ref finalRT);
            }

            // Explosions and spotlight beams are added on top of the combined image with additive
            // blending, so they brighten it and are not touched by the light shader.
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.Additive);
            explosionEngine.Draw(ref spriteBatch, ref pos);
            foreach (Spotlight spotlight in spotLights)
                spotlight.DrawLight(ref pos, ref spriteBatch);
            spriteBatch.End();

            // Draws the HUD last, over everything else, unaffected by the combine shader.
            if (player != null)
            {
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);
                player.DrawHUD(ref pos, ref spriteBatch);
                spriteBatch.End();
            }
        }

        private void DrawGodRays(ref RenderTarget2D target)
        {
            Vector2 pos = lastCameraPosition;
            float height = pos.Y;
            float effect = 0.003f;
            // Uses the same sun-height formula as DrawScene, here sent to the shader as the ray
            // centre gCY, with gCX = sunXpos.
            float textureHeight = (((sunHeight + height) * scale * effect + horizon.Y) / ScreenHeight);
            GodRayEffect.CurrentTechnique = GodRayEffect.Techniques[0];
            GodRayEffect.Parameters["sceneTexture"].SetValue(target);
            GodRayEffect.Parameters["gCX"].SetValue(sunXpos);
            GodRayEffect.Parameters["gCY"].SetValue(textureHeight);
            GodRayEffect.Techniques[0].Passes[0].Apply();
            quadRenderer.Render(Vector2.One * -1, Vector2.One);
        }

        private void DrawLightBloom(ref RenderTarget2D target)
        {
        }

        #endregion
    }
}
