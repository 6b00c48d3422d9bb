/*
 * The game class forces a 1920x1080 back buffer and registers the sound, screen, text and
 * gamer-services components, starting on StartScreen. Each Update steps a storage state machine
 * held in static fields. In Idle, once a controlling player is known and no connected device
 * exists, it opens the device selector. DeviceSelected waits for the selector and then moves to
 * the pending request. LoadRequested runs the player's load on a background thread, and
 * SaveRequested saves on the game thread. When the default back-buffer size is not 1920x1080, Draw
 * renders into an offscreen target and stretches it to the screen through a fullscreen shader.
 */
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using SkyDiveGame.Text;
using SkyDiveGame.Screens;

namespace SkyDiveGame
{
    /// <summary>
    /// These are the states of the per-frame storage machine in Update. DeviceSelected is entered
    /// only from Update after the selector opens, because the StorageRequest setter ignores it.
    /// </summary>
    public enum StorageRequestState
    {
        SaveRequested,
        LoadRequested,
        DeviceSelected,
        Idle,
    };

    /// <summary>
    /// Sample showing how to manage different game states, with transitions
    /// between menu screens and a loading screen.
    /// </summary>
    public class GameStateManagementGame : Game
    {
        // Submachine upgrade entries, in SubmachineUpgradeScreen's menu order.
        public enum Submachine
        {
            CLIPCAPACITY,
            FIRERATE,
            DAMAGE,
            RELOADRATE,
        }

        // Resources for drawing.
        GraphicsDeviceManager graphics;
        /// <summary>
        /// Update acts on this current state. It moves to pendingRequestState once a connected
        /// device is available.
        /// </summary>
        private static StorageRequestState storageRequestState = StorageRequestState.Idle;
        /// <summary>
        /// The pending state starts as LoadRequested, so the first device selection leads straight
        /// into loading the player's saved data.
        /// </summary>
        private static StorageRequestState pendingRequestState = StorageRequestState.LoadRequested;
        private static GamerID playerOneID = new GamerID();
        /// <summary>
        /// This stays null until StartScreen sets ControllingPlayerIndex. Until then the Idle
        /// branch never opens the device selector.
        /// </summary>
        private static PlayerIndex? playerIndex = null;
        private ScreenManager screenManager;
        private SoundEngine soundEngine;
        private TextEngine textEngine;
        /// <summary>
        /// The target is created in LoadContent only when needsRescaling is true; otherwise it
        /// stays null.
        /// </summary>
        public static RenderTarget2D HighQualityRT;
        public static bool needsRescaling;
        private Effect fullscreenEffect;
        private QuadRenderComponent quadRenderer;

        /// <summary>
        /// This holds the pending device-selector call, which Update polls in the DeviceSelected
        /// state.
        /// </summary>
        private IAsyncResult result;
        private StorageDevice storageDevice;

        private static readonly string[] preloadAssets = new string[]
        {
            "gradient",
        };

        /// <summary>
        /// These hold the back-buffer size read before the constructor overrides it with 1920x1080,
        /// and they are reported through ActualScreenSize.
        /// </summary>
        private static int originalWidth, originalHeight;
        private Thread loadThread;
        
        public static PlayerIndex? ControllingPlayerIndex
        {
            get { return playerIndex; }
            set { playerIndex = value; }
        }

        public static GamerID PlayerOneID { get { return playerOneID; } set { playerOneID = value; } }

        public static Vector2 ActualScreenSize
        {
            get
            {
                return new Vector2(originalWidth, originalHeight);
            }
        }

        public static bool IsTrialMode()
        {
            return Guide.IsTrialMode;
        }

        /// <summary>
        /// This flag blocks ThreadedLoad from starting another thread. It is cleared on every frame
        /// that Update spends in Idle.
        /// </summary>
        private bool loading = false;

        /// <summary>
        /// The main game constructor.
        /// </summary>
        public GameStateManagementGame()
        {
            Content.RootDirectory = "Content";

            graphics = new GraphicsDeviceManager(this);

            // Apply default resolutions
            originalWidth = graphics.PreferredBackBufferWidth;
            originalHeight = graphics.PreferredBackBufferHeight;
            
            // if not native resolution, then rescale
            needsRescaling = originalWidth != 1920 || originalHeight != 1080;

            // The defaults were captured just above, so these overrides do not change
            // originalWidth or originalHeight.
            graphics.PreferredBackBufferWidth = 1920;
            graphics.PreferredBackBufferHeight = 1080;
            graphics.PreferredDepthStencilFormat = DepthFormat.Depth24Stencil8;
            graphics.IsFullScreen = false;
            

            //we're about to create all the components, slight extra loading time could be experienced
            soundEngine = new SoundEngine(this);
            Components.Add(soundEngine);

            screenManager = new ScreenManager(this);
            Components.Add(screenManager);

            textEngine = new TextEngine(this);
            Components.Add(textEngine);

            // StartScreen is what sets ControllingPlayerIndex, and that unlocks device selection
            // in Update.
            screenManager.AddScreen(new StartScreen(), null);

            Components.Add(new GamerServicesComponent(this));

            screenManager.TraceEnabled = false;

            // The quad renderer is never added to Components, so it is initialized here by hand
            // and only used from Draw.
            quadRenderer = new QuadRenderComponent(this);
            quadRenderer.Initialize();
        }

        /// <summary>
        /// Loads graphics content.
        /// </summary>
        protected override void LoadContent()
        {
            // Each listed asset is loaded once up front so its first real use does not pay the
            // load cost.
            foreach (string asset in preloadAssets)
            {
                Content.Load<object>(asset);
            }

            if (needsRescaling)
            {
                // The offscreen target uses the native 1920x1080 size and the same depth-stencil
                // format as the back buffer.
                HighQualityRT = new RenderTarget2D(GraphicsDevice, 1920, 1080, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8);

                fullscreenEffect = Content.Load<Effect>("Shaders/FullScreen");
                // With the sizes set in the constructor, HalfPixel works out to (0.5/1920,
                // 0.5/1080).
                fullscreenEffect.Parameters["HalfPixel"].SetValue(new Vector2(0.5f / graphics.PreferredBackBufferWidth, 0.5f / graphics.PreferredBackBufferHeight));
            }
        }


        /// <summary>
        /// This starts playerOneID.Load on a new thread. It returns without doing anything while an
        /// earlier load thread is alive or the loading flag is set. Those guards matter because
        /// Update calls it on every LoadRequested frame.
        /// </summary>
        private void ThreadedLoad()
        {
            if (loadThread != null && loadThread.IsAlive)
                return;

            if (loading == true)
                return;

            loading = true;
            
            // The device is handed over before the thread starts so that Load reads from the
            // device just selected.
            playerOneID.StorageDevice = storageDevice;

            loadThread = new Thread(playerOneID.Load);
            loadThread.Start();
        }

        /// <summary>
        /// This is called once per frame - it handles storage device selection
        /// and any pending load or save requests.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            switch (storageRequestState)
            {
                case StorageRequestState.DeviceSelected:
                    // The async selector result is polled once per frame instead of blocking the
                    // game loop.
                    if (result.IsCompleted)
                    {
                        storageDevice = StorageDevice.EndShowSelector(result);

                        // A null device sends the machine back to Idle, which reopens the selector
                        // on a later frame. The return also skips base.Update for this frame.
                        if (storageDevice == null)
                        {
                           storageRequestState = StorageRequestState.Idle;                            
                            return;
                        }

                        storageRequestState = pendingRequestState;
                    }
                    break;

                case StorageRequestState.LoadRequested:
                    if (storageDevice != null && storageDevice.IsConnected)
                    {
                        // While a load is in progress, the Idle branch sends control back here
                        // every other frame. ThreadedLoad's guards stop a second thread from
                        // starting in that case.
                        ThreadedLoad();
                        
                        // Loaded values such as music volume are applied, and the pending request
                        // is cleared, only once the background load reports completion.
                        if (playerOneID.LoadingComplete)
                        {
                            pendingRequestState = StorageRequestState.Idle;
                            SoundEngine.MusicVolume = playerOneID.MusicVolume;                            
                            screenManager.loaded = true;
                            
                        }                        
                    }
                    // The machine always drops back to Idle here. Idle then re-enters any request
                    // still pending on the next frame.
                    storageRequestState = StorageRequestState.Idle;
                    break;

                case StorageRequestState.SaveRequested:
                    if (storageDevice != null && storageDevice.IsConnected)
                    {
                        // The save runs synchronously on the game thread.
                        playerOneID.Save(storageDevice);
                        // The pending request is cleared only when a connected device was
                        // available. Otherwise SaveRequested stays pending and Idle opens the
                        // selector first.
                        pendingRequestState = StorageRequestState.Idle;
                    }
                    storageRequestState = StorageRequestState.Idle;
                    break;

                case StorageRequestState.Idle:
                    {
                        loading = false;

                        // The selector opens only when the Guide is hidden, a controlling player
                        // is set, and there is no connected device. Otherwise control falls to the
                        // pending request.
                        if (!Guide.IsVisible && playerIndex.HasValue && (storageDevice == null || !storageDevice.IsConnected))                        
                        {
                            try
                            {
                                // If the Guide is already visible, the exception is swallowed and
                                // the state stays Idle, so the call is retried on the next frame.
                                result = StorageDevice.BeginShowSelector(playerIndex.Value, null, null);
                                storageRequestState = StorageRequestState.DeviceSelected;
                                
                            }
                            catch (GuideAlreadyVisibleException)
                            {
                                //if the guide is already visible, we don't want to do anything
                            }
                        }
                        else
                        {
                            if(pendingRequestState != StorageRequestState.Idle)
                                storageRequestState = pendingRequestState;
                        }
                        break;
                    }
            }
            
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // When rescaling, every screen's drawing goes into HighQualityRT rather than the back
            // buffer.
            if (needsRescaling)        
                GraphicsDevice.SetRenderTarget(HighQualityRT);                       

            graphics.GraphicsDevice.Clear(Color.Black);

            // The real drawing happens inside the screen manager component.
            base.Draw(gameTime);

            // The finished 1920x1080 image is then drawn back onto the real back buffer through
            // the fullscreen effect.
            if (needsRescaling)
            {            
                // Render the fullscreen quad with shader
                GraphicsDevice.SetRenderTarget(null);

                // Clear the low resolution screen so the aspect ratio is maintained
                GraphicsDevice.Clear(Color.Black);

                // Draw the low resolution image into the high resolution buffer with the shader
                fullscreenEffect.Parameters["Image"].SetValue(HighQualityRT);
                fullscreenEffect.Techniques[0].Passes[0].Apply();

                // The corners (-1,-1) and (1,1) span the whole screen in clip space.
                quadRenderer.Render(-Vector2.One, Vector2.One);
            }
        }

        /// <summary>
        /// The getter reports the current state. The setter only queues a pending request, which
        /// Update picks up on its next Idle frame, and it discards DeviceSelected.
        /// </summary>
        public static StorageRequestState StorageRequest
        {
            get { return storageRequestState; }
            set
            {                
                if (value != StorageRequestState.DeviceSelected)
                {                    
                    pendingRequestState = value;
                }
            }       
        }        
    }
}
