/*
 * Fires bullets from a spotlight-style gun while it is in the Tracking state. Each update runs the
 * base update first and advances a private clock. In Tracking, once more than bulletFireRate time
 * units have passed since the last shot, it adds a bullet heading along the current rotation and
 * records the time; every other state returns without firing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame
{
    class AAGun : Spotlight
    {
        //gunspread and magic numbers
        private const float bulletSpread = 0.01f,
                            bulletHalfSpread = 0.005f,
                            bulletFireRate = 300.0f;

        private Random random;

        //Delta time counter
        private float time, timeOfLastFire;

        public AAGun(Vector2 position, float angle, float AmbientLight, ref Texture2D spriteSheet, SpotLightStatus state)
            : base(position, angle, AmbientLight, ref spriteSheet, state)
        {
            time = 0.0f;
            timeOfLastFire = 0.0f;
            random = new Random();
        }

        public override void Update(float elapsedTime)
        {
            base.Update(elapsedTime);

            // The clock advances in every state, so a gun that has been idle longer than
            // bulletFireRate fires at once on entering Tracking. With elapsedTime 16 per update, a
            // shot comes every 19 updates, because 19 × 16 = 304 > 300.
            time += elapsedTime;
            float timeSinceLastFire;
            Vector2 dir;

            switch (state)
            {
                case SpotLightStatus.Tracking:
                    {
                        timeSinceLastFire = time - timeOfLastFire;
                        if (timeSinceLastFire > bulletFireRate)
                        {
                            DirectionFromAngle(out dir);

                            BulletEngine.Add(position, dir * 1000.0f, Sounds.FletcherFire, -1);
                            timeOfLastFire = time;
                        }
                        break;
                    }
                default: return;
            }
        }

        /// <summary>
        /// Rotation 0 gives (0, -1), which points up the screen, and rotation π/2 gives (1, 0);
        /// sine and cosine already give a unit vector.
        /// </summary>
        private void DirectionFromAngle(out Vector2 direction)
        {
            direction = new Vector2();
            direction.X = (float)Math.Sin(rotation);
            direction.Y = -(float)Math.Cos(rotation);
            direction.Normalize();
        }
    }

}
