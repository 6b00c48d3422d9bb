/*
 * Polls the controlling player's gamepad once per game update and answers input queries against
 * it. Update moves the current state into lastGamepadState before reading a new one, so every
 * query compares this frame with the previous one. The "pressed" methods are true only on the
 * frame a button goes down, and the trigger queries fire when the analog value crosses 0.7.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace SkyDiveGame
{
    /// <summary>
    /// Responsible for monitoring and sending control information to the 
    /// proper objects for that control
    /// </summary>
    class ControlState : GameComponent
    {
        Random random;

        KeyboardState keyboardState;
        KeyboardState lastKeyboardState;
        MouseState mouseState;
        MouseState lastMouseState;
        GamePadState gamepadState;
        GamePadState lastGamepadState;

        int screenHalfWidth;
        int screenHalfHeight;

        /// <summary>
        /// Control class constructor
        /// </summary>
        /// <param name="game"></param>
        public ControlState(Game game)
            : base(game)
        {
            // Seeding the previous state with the current one means a button held during
            // construction does not count as a fresh press on the first frame.
            gamepadState = GamePad.GetState(GameStateManagementGame.ControllingPlayerIndex.Value, GamePadDeadZone.None);
            lastGamepadState = gamepadState;
            random = new Random();
            screenHalfWidth = 960;
            screenHalfHeight = 540;
        }

        public bool IsShoot(FireType fireType)
        {
            switch (fireType)
            {
                // Unlike the semi-auto case, this stays true on every frame the right trigger is
                // held past 0.7, so firing repeats while it is held. Holding the left shoulder
                // blocks both modes.
                case FireType.FullAuto: return gamepadState.Triggers.Right > 0.7f & gamepadState.Buttons.LeftShoulder == ButtonState.Released;

                case FireType.SemiAuto: // trigger was not pressed last frame, but is pressed this frame & lb was not pressed
                default:
                        return (gamepadState.Triggers.Right > 0.7f & lastGamepadState.Triggers.Right <= 0.7f & gamepadState.Buttons.LeftShoulder == ButtonState.Released);
            }
        }

        public bool IsAction()
        {
            return (gamepadState.Triggers.Right > 0.7f & lastGamepadState.Triggers.Right <= 0.7f);
        }

        public bool IsMelee()
        {
            return (Pressed(Buttons.B));
        }

        public bool IsReload()
        {
            // Reload is refused on a frame where the right trigger also counts as freshly pressed.
            return (Pressed(Buttons.X) && Pressed(Buttons.RightTrigger) == false);
        }

        public bool IsGrab()
        {
            return (gamepadState.Triggers.Left > 0.7f & lastGamepadState.Triggers.Left <= 0.7f);
        }

        public bool IsPullOrCutChute()
        {
            return Pressed(Buttons.LeftShoulder, Buttons.RightShoulder);
        }

        public bool IsPullOtherChute()
        {
            return Pressed(Buttons.A);
        }

        public bool IsCutOtherChute()
        {
            return Pressed(Buttons.Y);
        }

        public bool IsItemNext()
        {
            return Pressed(Buttons.DPadLeft);
        }

        public bool IsItemPrev()
        {
            return Pressed(Buttons.DPadRight);
        }

        public bool IsSkip()
        {
            return Pressed(Buttons.Start);
        }

        public bool IsDown() //is move character down
        {
            // XNA reports stick Y as positive upward, so a push more than three quarters of the
            // way down gives a value below -0.75.
            return gamepadState.ThumbSticks.Left.Y < -.75f;
        }

        public bool IsUp()
        {
            return gamepadState.ThumbSticks.Left.Y > .75f;
        }

        /// <summary>
        /// Grab horizontal movement from gamepadstate.
        /// </summary>
        /// <returns>returns from -1 to 1</returns>
        public float HorizontalMovement()
        {
            return gamepadState.ThumbSticks.Left.X;
        }

        /// <summary>
        /// Determine a direction from the current thumbstick controller state
        /// </summary>
        public void Aim(out Vector2 direction)
        {
            // Y is negated to turn the stick's upward-positive axis into screen coordinates, where
            // Y grows downward.
            direction = new Vector2(gamepadState.ThumbSticks.Right.X, -gamepadState.ThumbSticks.Right.Y);
            // A centred stick cannot be normalized, so it falls back to (0, 1), straight down on
            // screen. Otherwise the vector is scaled to unit length, so a stick at (0.5, 0.5)
            // becomes about (0.707, -0.707).
            if (direction == Vector2.Zero)
                direction.Y = 1.0f;
            else
                Vector2.Normalize(ref direction, out direction);
        }
        
        public bool Pressed(Buttons button)
        {
            return (gamepadState.IsButtonDown(button) && lastGamepadState.IsButtonUp(button));
        }

        public bool Pressed(Buttons buttonOne, Buttons buttonTwo)
        {
            // The chord counts once, on the frame the second button joins: both buttons must be
            // down now and at least one must have been up last frame.
            return (gamepadState.IsButtonDown(buttonOne) && gamepadState.IsButtonDown(buttonTwo) && 
                (lastGamepadState.IsButtonUp(buttonOne) || lastGamepadState.IsButtonUp(buttonTwo)));
        }


        public bool Pressed(Keys key)
        {
            return (keyboardState.IsKeyDown(key) && lastKeyboardState.IsKeyUp(key));
        }
                

        public override void Update(GameTime gameTime)
        {
            // The order matters: reading the new state first would make current and last equal,
            // and no press would ever register.
            lastGamepadState = gamepadState;
            gamepadState = GamePad.GetState(GameStateManagementGame.ControllingPlayerIndex.Value, GamePadDeadZone.None);
            base.Update(gameTime);
        }
    }
}
