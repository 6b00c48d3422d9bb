/*
 * Builds a story slideshow from seven images, joined by fade and wipe transitions, and shows it as
 * a game screen. LoadContent does all the setup: it loads a control texture shared by the
 * transitions, registers a quad renderer with the game's components, fills a Scene with
 * alternating transitions and frames, and initializes it. Update starts the scene once it is idle
 * and the clock check passes, then advances it every frame, and Draw renders it only while it
 * runs. UnloadContent removes the renderer and releases the scene and the content manager created
 * in LoadContent.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using SkyDiveGame.Story;

namespace SkyDiveGame
{
    class BackgroundScreen : GameScreen
    {
        ContentManager content;
        Texture2D backgroundTexture;
        Texture2D bumpMapTexture;

        Texture2D controlTexture;
        QuadRenderComponent quadRenderer;

        Scene scene;

        float time = 0;

        /// <summary>
        /// Sets half-second on and off transition times for the base GameScreen.
        /// </summary>
        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        public override void LoadContent() {
            // The manager is created only when absent, so a second LoadContent reuses the same one
            // instead of making another.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // This one control texture is handed to every Transition below by reference.
            controlTexture = content.Load<Texture2D>("image010");

            quadRenderer = new QuadRenderComponent(ScreenManager.Game);

            // The renderer is added to the game's components so the Game services it each frame;
            // UnloadContent removes it again, and without that it would stay registered after the
            // screen is gone.
            ScreenManager.Game.Components.Add(quadRenderer);

            scene = new Scene(ScreenManager.Game);

            // This tint is applied to every image action.
            Color color = Color.GhostWhite;

            Transition wipe = new Transition(TransitionType.Wipe,ScreenManager.Game);
            wipe.SetTexture(ref controlTexture);
            wipe.SetDuration(1000);

            Transition diff = new Transition(TransitionType.Distortion, ScreenManager.Game);
            diff.SetTexture(ref controlTexture);
            diff.SetDuration(1000);

            Transition fade = new Transition(TransitionType.Fade, ScreenManager.Game);
            fade.SetTexture(ref controlTexture);
            fade.SetDuration(1000);

            // Each frame holds one image action for story image n, from 0 to 6, with no delay and
            // drawn at the origin; only the first frame also gets a second position and a length.
            Texture2D image1;
            ScreenManager.GetStoryImage(0,out image1);
            Frame frame1 = new Frame();
            frame1.SetDuration(10000);
            ImageAction image1act = new ImageAction();
            image1act.SetDelay(0);
            image1act.SetImageTexture(ref image1);
            image1act.SetPosition(Vector2.Zero,new Vector2(100,100));
            image1act.SetLength(2000);
            image1act.Color = color;

            frame1.AddAction(image1act);


            Texture2D image2;
            ScreenManager.GetStoryImage(1, out image2);
            Frame frame2 = new Frame();
            frame2.SetDuration(10000);
            ImageAction image2act = new ImageAction();
            image2act.SetDelay(0);
            image2act.SetImageTexture(ref image2);
            image2act.SetPosition(Vector2.Zero);
            image2act.Color = color;

            frame2.AddAction(image2act);

            Texture2D image3;
            ScreenManager.GetStoryImage(2, out image3);
            Frame frame3 = new Frame();
            frame3.SetDuration(10000);
            ImageAction image3act = new ImageAction();
            image3act.SetDelay(0);
            image3act.SetImageTexture(ref image3);
            image3act.SetPosition(Vector2.Zero);
            image3act.Color = color;

            frame3.AddAction(image3act);

            Texture2D image4;
            ScreenManager.GetStoryImage(3, out image4);
            Frame frame4 = new Frame();
            frame4.SetDuration(10000);
            ImageAction image4act = new ImageAction();
            image4act.SetDelay(0);
            image4act.SetImageTexture(ref image4);
            image4act.SetPosition(Vector2.Zero);
            image4act.Color = color;

            frame4.AddAction(image4act);

            Texture2D image5;
            ScreenManager.GetStoryImage(4, out image5);
            Frame frame5 = new Frame();
            frame5.SetDuration(10000);
            ImageAction image5act = new ImageAction();
            image5act.SetDelay(0);
            image5act.SetImageTexture(ref image5);
            image5act.SetPosition(Vector2.Zero);
            image5act.Color = color;

            frame5.AddAction(image5act);

            Texture2D image6;
            ScreenManager.GetStoryImage(5, out image6);
            Frame frame6 = new Frame();
            frame6.SetDuration(10000);
            ImageAction image6act = new ImageAction();
            image6act.SetDelay(0);
            image6act.SetImageTexture(ref image6);
            image6act.SetPosition(Vector2.Zero);
            image6act.Color = color;

            frame6.AddAction(image6act);

            Texture2D image7;
            ScreenManager.GetStoryImage(6, out image7);
            Frame frame7 = new Frame();
            frame7.SetDuration(10000);
            ImageAction image7act = new ImageAction();
            image7act.SetDelay(0);
            image7act.SetImageTexture(ref image7);
            image7act.SetPosition(Vector2.Zero);
            image7act.Color = color;

            frame7.AddAction(image7act);
           
            // The scene alternates transition and frame, opening and closing with a fade: fade, 1,
            // fade, 2, wipe, 3, wipe, 4, wipe, 5, fade, 6, fade, 7, fade. The same wipe and fade
            // objects are added several times, so those slots share one instance each.
            scene.AddTransition(fade);
            scene.AddFrame(frame1);
            scene.AddTransition(fade);
            scene.AddFrame(frame2);
            scene.AddTransition(wipe);
            scene.AddFrame(frame3);
            scene.AddTransition(wipe);
            scene.AddFrame(frame4);
            scene.AddTransition(wipe);
            scene.AddFrame(frame5);
            scene.AddTransition(fade);
            scene.AddFrame(frame6);
            scene.AddTransition(fade);
            scene.AddFrame(frame7);
            scene.AddTransition(fade);


            // Initialize runs last, after every frame and transition is in place.
            scene.Initialize();
        }
		public override void UnloadContent()
		{
            ScreenManager.Game.Components.Remove(quadRenderer);
            
            // The null checks let UnloadContent run even if LoadContent never created these
            // objects.
            if (scene != null) {
                scene.Unload();
                scene.Dispose();
            }

            if (content != null) {
                // Unload releases every asset this manager loaded, including the control texture,
                // before the manager itself is disposed.
                content.Unload();
                content.Dispose();
            }
            
		}
        
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                    bool coveredByOtherScreen) {
            
            // Adds the millisecond part of each frame's elapsed time divided by 25000; a 16 ms
            // frame adds 0.00064 and a full second adds 0.04.
            time += gameTime.ElapsedGameTime.Milliseconds / 25000f;

            // TotalGameTime.Seconds is the seconds component (0 to 59), not the total, so the
            // start condition compares that component with 2; at 3.5 s it is 3 and playback
            // starts.
            if (!scene.isRunning() && gameTime.TotalGameTime.Seconds > 2)
                scene.Play(true);

            // The scene is updated every frame, even before Play has been called.
            scene.Update(gameTime);

            // False is passed instead of coveredByOtherScreen, so the base class always treats
            // this screen as uncovered.
            base.Update(gameTime, otherScreenHasFocus, false);


        }

        public override void Draw(GameTime gameTime) {
            // Nothing is drawn until the scene is playing.
            if (scene.isRunning())
                scene.Draw(gameTime);
            
        }
    }
}
