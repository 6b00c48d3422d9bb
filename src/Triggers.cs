/*
 * Provides one-shot game components that check a condition each frame and call a delegate once it
 * holds. Each constructor picks a trigger type, stores the fields that type needs and adds the
 * trigger to the game's components itself, so callers need not keep a reference. Update does
 * nothing while gameplay is paused or after completion. Otherwise it tests the condition for its
 * type, and on success it invokes the action and removes itself from the components.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace SkyDiveGame
{
    delegate string StringDelegate();

    class Trigger<T> : GameComponent where T : FallingObject
    {
        /// <summary>
        /// Only the fields read by the chosen type matter. The field value holds the squared radius
        /// for circle triggers and the target amount for comparison triggers.
        /// </summary>
        float timeLeft;
        float distanceLeft;
        Vector2 waypoint;
        Keys key;
        T traveler;
        Vector2 lastPosition;
        float value;
        Vector2 toleranceBox;
        TriggerType triggerType;

        TriggerDelegate DelegateAction;
        TriggerFloatDelegate DelegateValue;

        Comparison comparisonType;

        enum TriggerType { Timer, Distance, WaypointCircle, WaypointBox, KeyPress, Death, Comparison, Counter }

        /// <summary>
        /// Once this is set, later updates return early, so the action runs only once.
        /// </summary>
        bool complete = false;

        Game game;

        public Trigger(TriggerDelegate DelegateAction, Game game, float time) : base(game)
        {
            timeLeft = time;
            triggerType = TriggerType.Timer;            
            this.DelegateAction = DelegateAction;
            this.game = game;
            game.Components.Add(this);
        }

        /// <summary>
        /// The traveler's position is sampled here, so the distance counts from where it stands at
        /// construction.
        /// </summary>
        public Trigger(TriggerDelegate DelegateAction, Game game, float distance, ref T traveler) : base(game)
        {
            // The distance left to travel; each update takes off the step since the last one.
            distanceLeft = distance;
            this.traveler = traveler;
            lastPosition = traveler.Position;
            triggerType = TriggerType.Distance;            
            this.DelegateAction = DelegateAction;
            this.game = game;
            game.Components.Add(this);
        }            

        public Trigger(TriggerDelegate DelegateAction, Game game, Vector2 waypoint, float tolerance, ref T traveler) : base(game)
        {
            this.waypoint = waypoint;
            // The tolerance is squared so the circle test can use DistanceSquared without taking
            // a square root.
            value = tolerance * tolerance;
            this.traveler = traveler;
            triggerType = TriggerType.WaypointCircle;            
            this.DelegateAction = DelegateAction;
            this.game = game;
            game.Components.Add(this);
        }

        /// <summary>
        /// The box holds half-widths: the traveler must be strictly closer than toleranceBox.X
        /// horizontally and toleranceBox.Y vertically.
        /// </summary>
        public Trigger(TriggerDelegate DelegateAction, Game game, Vector2 waypoint, Vector2 toleranceBox, ref T traveler) : base(game)
        {
            this.waypoint = waypoint;
            this.toleranceBox = toleranceBox;
            this.traveler = traveler;
            triggerType = TriggerType.WaypointBox;            
            this.DelegateAction = DelegateAction;
            this.game = game;
            game.Components.Add(this);
        }

        public Trigger(TriggerDelegate DelegateAction, Game game, Keys key) : base(game)
        {
            this.key = key;
            triggerType = TriggerType.KeyPress;            
            this.DelegateAction = DelegateAction;
            this.game = game;
            game.Components.Add(this);
        }

        public Trigger(TriggerDelegate DelegateAction, Game game, ref T traveler) : base(game)
        {
            this.traveler = traveler;            
            triggerType = TriggerType.Death;            
            this.DelegateAction = DelegateAction;
            this.game = game;
            game.Components.Add(this);
        }

        public Trigger(TriggerDelegate DelegateAction, Game game, TriggerFloatDelegate DelegateValue, float amount, Comparison comparisonType) : base(game)
        {
            value = amount;
            this.DelegateValue = DelegateValue;
            this.comparisonType = comparisonType;
            triggerType = TriggerType.Comparison;            
            this.DelegateAction = DelegateAction;
            this.game = game;
            game.Components.Add(this);
        }


        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Returning before the switch keeps timers and distances from advancing while the game
            // is paused.
            if (GameplayScreen.Paused()) return;
            if (complete) return;

            switch (triggerType)
            {
                // Truncating to whole milliseconds means a 16.67 ms frame at 60 fps subtracts only
                // 16. A 10000 ms timer therefore completes after 625 frames, about 10.4 seconds.
                case TriggerType.Timer:
                    // The time is in milliseconds, taken from the whole milliseconds of the frame
                    // time.
                    if ((timeLeft -= (int)gameTime.ElapsedGameTime.TotalMilliseconds) <= 0) complete = true;                                            
                    break;
                case TriggerType.Distance:
                    Vector2 position = traveler.Position;
                    float result;
                    // Each frame subtracts the distance from the previous frame's position.
                    Vector2.Distance(ref lastPosition, ref position, out result);
                    lastPosition = position;
                    // With a distance of 100 and a steady 3 units per frame, 33 frames leave 1
                    // remaining and the 34th frame completes the trigger.
                    if ((distanceLeft -= result) <= 0) complete = true;                    
                    break;
                case TriggerType.WaypointCircle:
                    position = traveler.Position;
                    Vector2.DistanceSquared(ref waypoint, ref position, out result);
                    // The test is strict: with tolerance 10 the stored value is 100, so a point
                    // exactly 10 away does not complete.
                    if (result < value) complete = true;
                    break;
                case TriggerType.WaypointBox:
                    position = traveler.Position;
                    if (Math.Abs(position.Y - waypoint.Y) < toleranceBox.Y &&
                        Math.Abs(position.X - waypoint.X) < toleranceBox.X) complete = true;
                    break;
                case TriggerType.KeyPress:
                    // Reads the keyboard directly and tests whether the key is held, not whether
                    // it was just pressed. A key already down therefore completes on the first
                    // unpaused update.
                    if (Keyboard.GetState().IsKeyDown(key)) complete = true;
                    break;
                case TriggerType.Death:
                    // Only a health of exactly 0 counts.
                    if (traveler.TotalHealth == 0) complete = true;
                    break;
                case TriggerType.Comparison:
                    switch (comparisonType)
                    {
                        case Comparison.EqualTo:
                            // This uses exact float equality, so a value source that jumps past
                            // the amount never completes the check.
                            if (DelegateValue.Invoke() == value) complete = true;
                            break;
                        case Comparison.GreaterThan:
                            if (DelegateValue.Invoke() > value) complete = true;
                            break;
                        case Comparison.GreaterThanOrEqualTo:
                            if (DelegateValue.Invoke() >= value) complete = true;
                            break;
                        case Comparison.LesserThan:
                            if (DelegateValue.Invoke() < value) complete = true;                            
                            break;
                        case Comparison.LesserThanOrEqualTo:
                            if (DelegateValue.Invoke() <= value) complete = true;
                            break;
                        case Comparison.NotEqualTo:
                            if (DelegateValue.Invoke() != value) complete = true;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
                    
            }

            if (complete)
            {
                // The action runs before removal; after this the trigger no longer updates.
                DelegateAction.Invoke();
                game.Components.Remove(this);                
            }
        }

        public void AddTimeElapse(float time)
        {
            // Adds to the remaining time, extending a timer trigger by that many milliseconds. For
            // other types timeLeft is never read.
            timeLeft += time;
        }

        public bool Complete { get { return complete; } }
    }
}
