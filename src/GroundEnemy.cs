using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame
{
    //not really a ground enemy is it, vehicles are cool
    internal class GroundEnemy : FallingObject
    {
        /// <summary>
        /// The base gets a 90 value and 100 health. Movement is set only through SetSpeed.
        /// </summary>
        public GroundEnemy(Vector2 position, ref Texture2D texture)
            : base(position, 0f, 90f, ref texture)
        {
            this.health = 100;
        }

        public void SetSpeed(Vector2 speed)
        {
            velocity = speed;
        }
    }
}
