/*
 * Tracks one on-screen mission objective: its text, colour and completion state, and optionally a
 * live count read from a delegate. Update must run before Draw so the remaining count is
 * refreshed. Draw then appends that count and an optional suffix to the description.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame
{
    internal class Objective
    {
        #region
        private enum CompletionState { Incomplete, Complete, Failed }

        private static Color incompleteColor = Color.Gray;
        private static Color completeColor = Color.Yellow;
        private static Color failedColor = Color.Red;
        #endregion

        #region
        private string description;
        private TriggerFloatDelegate countingObject;
        private Vector2 position;
        private bool visible = true;

        /// <summary>
        /// -1 marks a plain objective, and Draw shows a count only when counter is not -1. The
        /// counting constructor sets it to 0.
        /// </summary>
        private int counter = -1;
        private int totalCount = -1;
        /// <summary>
        /// Remaining amount: totalCount minus counter, clamped at 0. For example, a total of 5 with
        /// counter 7 gives 0.
        /// </summary>
        private int descendingCounter = -1;

        private string optionalPostDescription = null;

        private bool counting = false;

        private Color color = Objective.incompleteColor;
        private CompletionState completionState = CompletionState.Incomplete;
        #endregion

        public Objective(string description, Vector2 position)
        {
            this.description = description;
            this.position = position;
        }

        public Objective(string description, Vector2 position, TriggerFloatDelegate countingObject, int totalCount, string postDescription)
        {
            this.description = description;
            this.position = position;

            this.countingObject = countingObject;

            this.totalCount = totalCount; //we count down from this value
            this.optionalPostDescription = postDescription;

            this.counting = true;
            this.counter = 0;
        }

        /// <summary>
        /// A failed objective stays failed; completion cannot override it.
        /// </summary>
        public void SetComplete()
        {
            if (this.completionState != CompletionState.Failed)
            {
                this.color = completeColor;
                this.completionState = CompletionState.Complete;
            }
        }

        public bool IsComplete()
        {
            return this.completionState == CompletionState.Complete;
        }

        /// <summary>
        /// Unconditional, so it overrides even a completed objective, unlike SetConditionalFail.
        /// </summary>
        public void SetFailed()
        {
            this.color = failedColor;
            this.completionState = CompletionState.Failed;
        }

        /// <summary>
        /// Fails only if the objective is not already complete, so a finished objective keeps its
        /// yellow colour.
        /// </summary>
        public void SetConditionalFail()
        {
            if (this.completionState != CompletionState.Complete)
            {
                this.color = failedColor;
                this.completionState = CompletionState.Failed;
            }
        }

        public bool IsFailed()
        {
            return this.completionState == CompletionState.Failed;
        }

        //accessors
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public int Counter
        {
            get { return counter; }
            // Update overwrites any value set here whenever the objective is counting.
            set { counter = value; }
        }

        public string OptionalDescription
        {
            get { return optionalPostDescription; }
            set { optionalPostDescription = value; }
        }

        //methods
        public void Update()
        {
            // Plain objectives have no delegate, so the call is guarded by the counting flag,
            // which only the counting constructor sets.
            if (counting)
            {
                //a delgated counter, no need to differentiate counter types
                counter = (int)countingObject();

                //update the descending coutner
                descendingCounter = Math.Max((totalCount - counter), 0);
            }

        }

        public void Draw(ref SpriteBatch spriteBatch, ref SpriteFont spriteFont)
        {

            // Text is drawn at half scale. With description "Targets: ", total 3, counter 1 and
            // suffix " left", it reads "Targets: 2 left".
            if (visible)
                spriteBatch.DrawString(spriteFont, description + ((counter == -1) ? "" : (descendingCounter.ToString())) + ((optionalPostDescription == null) ? "" : optionalPostDescription), position, color, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0);

        }


    }
}
