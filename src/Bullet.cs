/*
 * A short-lived projectile moved by gravity, lift, thrust and wind. It is drawn as a streak whose
 * length grows with speed. It stops being alive after its time-to-live runs out or when its Y
 * position reaches 100.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame
{
    class Bullet : FallingObject
    {
        /// <summary>
        /// One tick is used per update, and the bullet dies once TTL drops below zero, after 121
        /// updates.
        /// </summary>
        int TTL = 120;
        bool alive = true;

        private Vector2 velocityLengthVector;
        private static readonly Vector2 bulletOrigin = new Vector2(128.0f, 16.0f);

        public Bullet(Vector2 position, ref Texture2D texture, Vector2 speed, int ownerID) :
            base(position, 0.0f, 0.0f, ref texture)
        {
            maxSpeed = 10000.0f;
            terminalVelocity = 10000.0f;
            velocity = speed;
            color = Color.Gold;
            scale = 0.5f;
            ID = ownerID;
            rectangle = GameplayScreen.bulletArea;
        }

        public override void Update(float time)
        {
            --TTL;
            // The angle follows the velocity, turned half a turn for rightward motion. When
            // velocity.X is 0, the float division gives ±infinity, so Atan returns ±π/2.
            if (velocity.X >= 0)
                rotation = (float)Math.Atan(velocity.Y / velocity.X) + MathHelper.Pi;
            else
                rotation = (float)Math.Atan(velocity.Y / velocity.X);

            if ((TTL < 0) || (position.Y >= 100.0f))
                alive = false;

            float gravity = Environment.gravity;
            Vector2 wind = Environment.wind;

            float liftOffsetGravity = gravity - lift;

            // The velocity uses the acceleration from the previous update before gravity minus
            // lift is added to it. Because the acceleration keeps growing, the fall speed climbs
            // faster each update.
            velocity.Y += acceleration.Y + wind.Y;
            acceleration.Y += liftOffsetGravity;

            // The horizontal speed keeps 99.9% of itself each update, so 1000 becomes 999 before
            // the other terms are added. Only wind.X is scaled by time.
            velocity.X = velocity.X * 0.999f + acceleration.X + wind.X * time;
            acceleration.X += thrust;

            Velocity = velocity;
            position.Y += velocity.Y;
            position.X += velocity.X;
            Position = position;

            // Subtracting the velocity gives the position before this step, so the streak is drawn
            // from where the bullet just was.
            drawablePosition.X = position.X - velocity.X;
            drawablePosition.Y = position.Y - velocity.Y;

            // The streak length scales with speed: a speed of 1000 gives 30, then it is multiplied
            // by invDepthGameScale and the 0.5 scale. The height uses only the depth and scale
            // factors.
            velocityLengthVector.X = velocity.Length() * 0.03f * (invDepthGameScale * scale);
            velocityLengthVector.Y = invDepthGameScale * scale;

        }

        public bool Alive
        {
            get { return alive; }
            set { alive = value; }
        }

        public override void Draw(ref Vector2 offset, ref SpriteBatch sb)
        {

            sb.Draw(texture, (drawablePosition + offset) * invDepthGameScale, GameplayScreen.bulletArea,
                color, rotation, bulletOrigin, velocityLengthVector, SpriteEffects.None, depth); 
                
        }

    }
}
