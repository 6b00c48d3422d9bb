/*
 * Keeps an explosion's position, radius and damage alive for a set number of frames while its
 * animation plays. The owner reads the values, calls Update each frame and drops the explosion
 * once Update returns true.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame
{
    class Explosion
    {
        Vector2 position;
        float radius;
        float damage;
        Animation animation;
        int life;

        public Explosion(ref Animation animation, Vector2 position, float radius, float damage, int life)
        {
            this.animation = animation;
            this.position = position;
            this.radius = radius;
            this.damage = damage;
            this.life = life;
        }

        public bool Update()
        {
            animation.Update();
            // The decrement happens before the test, so a life of N returns true on call N + 1,
            // and a life of 0 expires on the first call.
            return --life < 0;
        }

        public Vector2 Position { get { return position; } }
        public float Radius { get { return radius; } }
        public float Damage { get { return damage; } }

        public void Draw(ref SpriteBatch spriteBatch, ref Vector2 offset)
        {
            animation.Draw(ref position, ref offset, 0.48f, ref spriteBatch);
        }
    }
}
