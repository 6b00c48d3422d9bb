/*
 * Plays the second story interlude. LoadContent builds a one-frame scene from story image 5
 * between two fade transitions and queues five narration lines three seconds apart; Update only
 * forwards to StoryBase.
 */
namespace SkyDiveGame
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using SkyDiveGame.Text;

    class Story02 : StoryBase
    {
        public Story02()
        {
        }

        public override void LoadContent()
        {
            base.LoadContent();

            #region Load Story Two

            // The same 1000 ms fade object is added both before and after the frame.
            Story.Transition trans1 = new Story.Transition(Story.TransitionType.Fade, ScreenManager.Game);
            trans1.SetDuration(1000);

            Texture2D tex;
            ScreenManager.GetStoryImage(5, out tex);

            Story.Frame frame1 = new Story.Frame();
            // The frame lasts 15000 ms while the image moves for 10000 ms, so the image rests at
            // its end point for the last 5 s.
            frame1.SetDuration(15000);

            Story.ImageAction act1 = new Story.ImageAction();
            act1.SetDelay(0);
            act1.SetImageTexture(ref tex);
            // Slides the image straight up from y 500 to y 0 at a fixed x of 300, starting with no
            // delay.
            act1.SetPosition(new Vector2(300.0f, 500.0f), new Vector2(300.0f, 0.0f));
            act1.SetLength(10000);
            frame1.AddAction(act1);

            scene.AddTransition(trans1);
            scene.AddFrame(frame1);
            scene.AddTransition(trans1);
            // Runs after all transitions and frames are added.
            scene.Initialize();

            // Five times pair with the five texts below by queue order, from 1 s to 13 s.
            dialogueTimeQueue.Enqueue(1000);
            dialogueTimeQueue.Enqueue(4000);
            dialogueTimeQueue.Enqueue(7000);
            dialogueTimeQueue.Enqueue(10000);
            dialogueTimeQueue.Enqueue(13000);

            dialogueTextQueue.Enqueue(new DialogueStruct("The captain has always pushed us.", TextModuleID.ActorOne));
            dialogueTextQueue.Enqueue(new DialogueStruct("What are the seed of his intentions...", TextModuleID.ActorOne));
            dialogueTextQueue.Enqueue(new DialogueStruct("There were some of us becoming suspicious", TextModuleID.ActorOne));
            dialogueTextQueue.Enqueue(new DialogueStruct("Yet none brave enough for recourse", TextModuleID.ActorOne));
            dialogueTextQueue.Enqueue(new DialogueStruct("These thoughts consume me", TextModuleID.ActorOne));

            #endregion
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
    }
}
