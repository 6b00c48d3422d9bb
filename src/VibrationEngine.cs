/*
 * Combines a decaying rumble amount and a permanent one and sends the sum to the controlling
 * player's gamepad on each Update.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace SkyDiveGame
{
    public class VibrationEngine
    {
        Vector2 playerOneTemp;
        Vector2 playerOnePerm;
      
        public VibrationEngine()
        {
            playerOneTemp       = Vector2.Zero;
            playerOnePerm       = Vector2.Zero;
        }

        public void AddTemp(Vector2 amount)
        {
            playerOneTemp += amount;

        }
        public void AddPermanent(Vector2 amount)
        {
            playerOnePerm += amount;
        }

        public void Update()
        {
            Vector2 total = playerOneTemp + playerOnePerm;
            // Caps only from above. For example, temp (0.5, 0) plus permanent (0.7, 0) sends 1 to
            // the left motor, and temp then decays to 0.45.
            total.X = Math.Min(1, total.X);
            total.Y = Math.Min(1, total.Y);
            
            GamePad.SetVibration(GameStateManagementGame.ControllingPlayerIndex.Value, total.X, total.Y);

            playerOneTemp   *= 0.9f;
        }

    }
}
