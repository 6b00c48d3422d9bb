/*
 * Plays the third story interlude. LoadContent builds a scene from story image 6 framed by fade
 * transitions and queues six narration lines three seconds apart; Update only calls the base
 * class.
 */
namespace SkyDiveGame
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using SkyDiveGame.Text;

    class Story03 : StoryBase
    {
        public Story03()
        {

        }

        public override void LoadContent()
        {
            base.LoadContent();

            // One 1000 ms fade transition is reused for the entry and the exit around the frame.
            Story.Transition trans1 = new Story.Transition(Story.TransitionType.Fade, ScreenManager.Game);
            trans1.SetDuration(1000);

            Texture2D tex;
            ScreenManager.GetStoryImage(6, out tex);

            Story.Frame frame1 = new Story.Frame();
            // The frame runs 18000 ms, and the 13000 ms slide leaves the image still for the last
            // 5 s.
            frame1.SetDuration(18000);

            Story.ImageAction act1 = new Story.ImageAction();
            act1.SetDelay(0);
            act1.SetImageTexture(ref tex);
            // Moves the image down from y 0 to y 500 at x 300, the reverse of the previous story's
            // motion.
            act1.SetPosition(new Vector2(300.0f, 0.0f), new Vector2(300.0f, 500.0f));
            act1.SetLength(13000);
            frame1.AddAction(act1);

            scene.AddTransition(trans1);
            scene.AddFrame(frame1);
            scene.AddTransition(trans1);
            // Initialize is called after the scene holds its transitions and frame.
            scene.Initialize();

            // Six times from 1 s to 16 s, 3 s apart, each matched by order with one of the six
            // texts below; the last line appears 2 s before the frame ends.
            dialogueTimeQueue.Enqueue(1000);
            dialogueTimeQueue.Enqueue(4000);
            dialogueTimeQueue.Enqueue(7000);
            dialogueTimeQueue.Enqueue(10000);
            dialogueTimeQueue.Enqueue(13000);
            dialogueTimeQueue.Enqueue(16000);

            dialogueTextQueue.Enqueue(new DialogueStruct("I found someone inside the building.", TextModuleID.ActorOne));
            dialogueTextQueue.Enqueue(new DialogueStruct("The man who recruited me for this job...", TextModuleID.ActorOne));
            dialogueTextQueue.Enqueue(new DialogueStruct("Left on the floor.", TextModuleID.ActorOne));
            dialogueTextQueue.Enqueue(new DialogueStruct("I found myself pursued.", TextModuleID.ActorOne));
            dialogueTextQueue.Enqueue(new DialogueStruct("I lept from the building and crashed to the ground", TextModuleID.ActorOne));
            dialogueTextQueue.Enqueue(new DialogueStruct("Tattered parachutes don't cause much drag.", TextModuleID.ActorOne));
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
    }
}
