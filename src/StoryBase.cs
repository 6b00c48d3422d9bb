/*
 * Abstract base for scripted story screens. LoadContent creates the content manager, the Scene and
 * a ControlState component registered with the game; UnloadContent unloads the content and removes
 * that component again. Each Update starts a ready scene and, while the scene runs, advances
 * elapsed time and releases queued dialogue lines that are due. It returns to the main menu when
 * the scene stops or skip is pressed. Subclasses fill dialogueTimeQueue and dialogueTextQueue in
 * matching order, with rising times in milliseconds.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SkyDiveGame.Text;
using SkyDiveGame.Story;

namespace SkyDiveGame
{
    abstract class StoryBase : GameScreen
    {
        protected ContentManager content;

        protected Scene scene;

        private int linesShown = 0;

        private ControlState controlState;

        protected int time;
        protected Queue<int> dialogueTimeQueue;
        protected Queue<DialogueStruct> dialogueTextQueue;
        
        public StoryBase()
        {
            time = 0;
            dialogueTimeQueue = new Queue<int>();
            dialogueTextQueue = new Queue<DialogueStruct>();
        }


        public override void LoadContent()
        {
            // Created only if a subclass has not already set one.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            scene = new Scene(ScreenManager.Game);

            controlState = new ControlState(ScreenManager.Game);
            ScreenManager.Game.Components.Add(controlState);

            base.LoadContent();
        }

        public override void UnloadContent()
        {
            if (content != null)
            {
                content.Unload();
            }

            ScreenManager.Game.Components.Remove(controlState);
            base.UnloadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            switch (scene.GetState())
            {
                case SceneState.Ready:
                    scene.Play(false);
                    break;
                case SceneState.Running:
                    // Milliseconds are truncated each frame: a 16.67 ms frame adds 16, so time
                    // runs slightly behind the game clock.
                    time += (int)gameTime.ElapsedGameTime.TotalMilliseconds;

                    // Every entry already due fires in the same frame, in queue order; the
                    // comparison is strict, so an entry at 2000 fires only once time exceeds 2000.
                    while (dialogueTimeQueue.Count > 0 && time > dialogueTimeQueue.Peek())
                    {
                        dialogueTimeQueue.Dequeue();
                        Dialogue();
                    }
                    break;
                case SceneState.Stopped:
                    LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen());
                    break;
                case SceneState.UnInitialized:
                    break;
                default:
                    break;
            }

            if (controlState.IsSkip())
            {
                LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen());
            }

            scene.Update(gameTime);

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        protected void Dialogue()
        {
            // With an empty text queue this does nothing, so a time entry without a matching line
            // is dropped silently.
            if (dialogueTextQueue.Count > 0)
            {
                DialogueStruct currentLine = dialogueTextQueue.Dequeue();

                TextEngine.Add(currentLine.Text, currentLine.ModuleID);

                linesShown++;
            }
        }
        public override void Draw(GameTime gameTime)
        {
            // scene stays null until LoadContent runs, hence the null check.
            if (scene != null && scene.isRunning())
                scene.Draw(gameTime);

            base.Draw(gameTime);
        }
    }
}
