/*
 * Tracks a button sequence the player must enter, read once per game update. In ordered mode a
 * queue of random button codes is consumed front first as the matching button is pressed. In
 * unordered mode each button has its own remaining count, and the counts go down in any order. All
 * instances share one static ControlState, which the first constructor to run creates and
 * registers with the game's components.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace SkyDiveGame
{
    class ContextSensitiveActionSequence : GameComponent
    {
        enum SequenceType { Ordered, Unordered }

        /// <summary>
        /// Shared by all instances, so every construction keeps drawing from one generator instead
        /// of creating a new one.
        /// </summary>
        static Random random = new Random();

        Queue<byte> buttonQueue;
        /// <summary>
        /// Remaining presses per button, used only in unordered mode.
        /// </summary>
        int buttonOne, buttonTwo, buttonThree, buttonFour;
        int buttonCount;
        int actionsRequired;
        SequenceType sequence;

        public ContextSensitiveActionSequence(Game game, int NumberOfActions) : base(game)
        {
            // Clamped to at least one action, so 0 or -3 both give a single required press.
            if (NumberOfActions < 1) actionsRequired = 1;
            else actionsRequired = NumberOfActions;

            buttonQueue = new Queue<byte>(actionsRequired);
            // Each required press is a random button code; Update compares only the code at the
            // front of the queue.
            for (int i = 0; i < actionsRequired; i++) buttonQueue.Enqueue((byte)random.Next(0, 3));
            sequence = SequenceType.Ordered;

            // Runs only for the first instance built by either constructor; later instances reuse
            // the same registered ControlState.
            if (controlState == null)
            {
                controlState = new ControlState(game);
                game.Components.Add(controlState);
            }
        }

        static ControlState controlState = null;

        public ContextSensitiveActionSequence(Game game, int NumberOfActions, int NumberOfButtons)
            : base(game)
        {
            // Clamped to 1..4, so 7 gives 4 and 0 gives 1.
            if (NumberOfButtons > 4) buttonCount = 4;
            else if (NumberOfButtons < 1) buttonCount = 1;
            else buttonCount = NumberOfButtons;

            if (NumberOfActions < 1) actionsRequired = 1;
            else actionsRequired = NumberOfActions;

            buttonFour = buttonThree = buttonTwo = buttonOne = 0;
            // Each required action adds one to a random button among the first buttonCount, so the
            // counts always add up to actionsRequired. With 3 actions and 2 buttons the result
            // could be A=2 and B=1.
            for (int i = 0; i < actionsRequired; i++)
            {
                switch(random.Next(0, buttonCount))
                {
                    case 0: { buttonOne++; break; }
                    case 1: { buttonTwo++; break; }
                    case 2: { buttonThree++; break; }
                    case 3: { buttonFour++; break; }
                }
            }
            sequence = SequenceType.Unordered;

            if (controlState == null)
            {
                controlState = new ControlState(game);
                game.Components.Add(controlState);
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (sequence == SequenceType.Ordered)
            {
                // An empty queue means the sequence is finished; returning here also keeps Peek
                // from being called on an empty queue.
                if (buttonQueue.Count == 0) return;

                switch (buttonQueue.Peek())
                {
                    case 0:
                        if (controlState.Pressed(Buttons.A)) buttonQueue.Dequeue();
                        break;
                    case 1:
                        if (controlState.Pressed(Buttons.B)) buttonQueue.Dequeue();
                        break;
                    case 2:
                        if (controlState.Pressed(Buttons.X)) buttonQueue.Dequeue();
                        break;
                    case 3:
                        if (controlState.Pressed(Buttons.Y)) buttonQueue.Dequeue();
                        break;
                }
            }
            else
            {
                // Each button is checked on its own, so pressing A and B in the same update lowers
                // both counts; a count that reaches zero ignores further presses.
                if (buttonOne > 0 && controlState.Pressed(Buttons.A)) buttonOne--;
                if (buttonTwo > 0 && controlState.Pressed(Buttons.B)) buttonTwo--;
                if (buttonThree > 0 && controlState.Pressed(Buttons.X)) buttonThree--;
                if (buttonFour > 0 && controlState.Pressed(Buttons.Y)) buttonFour--;
            }

            base.Update(gameTime);
        }
    }
}
