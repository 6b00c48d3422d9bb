/*
 * An opening story sequence. The constructor queues five timed lines of dialogue. LoadContent
 * builds one frame: a panning background image and 100 divers falling through a stencil window,
 * with a fade before and after.
 */
using System;
using SkyDiveGame.Story;
using Microsoft.Xna.Framework;
using SkyDiveGame.Text;

namespace SkyDiveGame
{
    class Story01 : StoryBase
    {
        public Story01() : base()
        {
            #region dialogue_initialized
            // The times are paired with the text queue by order, so the five entries below must
            // stay in step with the five lines; they are 3000 apart, starting at 1000.
            dialogueTimeQueue.Enqueue(1000);
            dialogueTimeQueue.Enqueue(4000);
            dialogueTimeQueue.Enqueue(7000);
            dialogueTimeQueue.Enqueue(10000);
            dialogueTimeQueue.Enqueue(13000);

            dialogueTextQueue.Enqueue(new DialogueStruct("...Here I live for unknown reasons.", TextModuleID.ActorTwo));
            dialogueTextQueue.Enqueue(new DialogueStruct("Offered a position to make a difference was a dream.", TextModuleID.ActorTwo));
            dialogueTextQueue.Enqueue(new DialogueStruct("It was a quaint and poky night full of l'ordinaire...", TextModuleID.ActorTwo));
            dialogueTextQueue.Enqueue(new DialogueStruct("Yet down through the night which sapped us", TextModuleID.ActorTwo));
            dialogueTextQueue.Enqueue(new DialogueStruct("Came a most ridiculous filter through which we were pushed.", TextModuleID.ActorTwo));
            #endregion
        }


        public override void LoadContent()
        {
            // The base load runs first, because ScreenManager and scene are used below.
            base.LoadContent();

            #region story_sequence

            Transition fadeTransitionIn = new Transition(TransitionType.Fade, ScreenManager.Game);
            fadeTransitionIn.SetDuration(1000);

            Frame frame01 = new Frame();

            frame01.SetStencilMask(new Rectangle(12, 129, 1920, 150));
            // Frame length of 17000 must cover the latest diver: a delay of up to 9999 plus a
            // length of up to 6999.
            frame01.SetDuration(17000);

            // The background pans 500 units to the right over the first 10000 of the frame.
            ImageAction image01 = new ImageAction();
            image01.SetDelay(0);
            image01.SetTexture("StoryImages/image01");
            image01.SetPosition(Vector2.Zero, new Vector2(500.0f, 0.0f));
            image01.SetLength(10000);

            frame01.AddAction<ImageAction>(image01);

            Random rand = ScreenManager.Random;

            for (int i = 0; i < 100; ++i)
            {
                ImageAction diver = new ImageAction();
                // Divers start between 9000 and 9999, so they appear as the background pan is
                // ending.
                diver.SetDelay(9000 + rand.Next(0, 1000));
                diver.SetTexture("diver");

                Vector2 start = new Vector2();
                // Each diver falls straight down, from just above the top at a random x between 0
                // and 1919, to a random y between 600 and 999.
                start.X = rand.Next(0, 1920);
                start.Y = -10;

                Vector2 end = new Vector2();
                end.X = start.X;
                end.Y = rand.Next(600, 1000);

                diver.SetPosition(start, end);
                diver.SetLength(rand.Next(3000, 7000));

                frame01.AddAction<ImageAction>(diver);
            }

            // The same fade object is added both before and after the frame.
            scene.AddTransition(fadeTransitionIn);
            scene.AddFrame(frame01);
            scene.AddTransition(fadeTransitionIn);

            // Initialize is called only once the transitions and the frame are all added.
            scene.Initialize();

            #endregion
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
    }
}
