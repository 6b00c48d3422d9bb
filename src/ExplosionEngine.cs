/*
 * Keeps the live explosions in one list for drawing and the same explosions in a second list for
 * damage checks. The constructor must run first, because the static Add uses the static texture
 * and lists it sets. Add builds a sized animation, appends the explosion to both lists and queues
 * its sound. Update and Draw walk the drawing list, while other code reads the damage list through
 * GetExplosionDamage and empties it with ClearExplosionDamage.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame
{
    class ExplosionEngine
    {
        const int animationRows = 1;
        const int animationCols = 6;
        const int animationDelay = 5;

        const int TTL = 30;

        static LinkedList<Explosion> explosionList;
        static LinkedList<Explosion> explosionDamageList;
        static Texture2D explosionTexture;

        public ExplosionEngine(ref Texture2D spriteSheet)
        {
            explosionList = new LinkedList<Explosion>();
            explosionDamageList = new LinkedList<Explosion>();
            explosionTexture = spriteSheet;
        }

        public static void Add(Vector2 position, ExplosionType expType)
        {
            Animation explosionAnimation = new Animation(ref explosionTexture, animationCols, animationRows,
                animationDelay, FullSpriteSheetDivision.Explosion);            

            float damage = 0, radius = 0;
            // Larger types raise damage, radius and sprite scale together. A type not listed keeps
            // damage and radius at 0 and leaves the animation at its default scale.
            switch (expType)
            {
                case ExplosionType.Small:
                    damage = 10;
                    radius = 10;
                    explosionAnimation.Scale = 1.0f;                    
                    break;
                case ExplosionType.Medium:
                    damage = 50;
                    radius = 20;
                    explosionAnimation.Scale = 5.0f;                    
                    break;
                case ExplosionType.Large:
                    damage = 100;
                    radius = 30;
                    explosionAnimation.Scale = 15.0f;                    
                    break;                
            }

            explosionAnimation.Pause = false;
            
            Explosion e = new Explosion(ref explosionAnimation, position, radius, damage, TTL);
            explosionList.AddLast(e);
            // The damage list keeps the explosion until ClearExplosionDamage runs, whether or not
            // it has left the drawing list.
            explosionDamageList.AddLast(e);
            SoundEngine.AddSound(position, Vector2.Zero, Sounds.Explosion, true);            

        }

        public void Update()
        {
            int removeCount = 0;
            foreach (var single in explosionList)
                if (single.Update()) ++removeCount;

            // Finished explosions are dropped from the front of the list. Every explosion gets the
            // same TTL and is appended at the end, so the oldest ones are the first to finish.
            for (int i = 0; i < removeCount; ++i)
                explosionList.RemoveFirst();
        }

        public static void GetExplosionDamage(out LinkedList<Explosion> explosions)
        {
            // The caller receives the list itself, so a later clear also empties what the caller
            // holds.
            explosions = explosionDamageList;
        }

        public static void ClearExplosionDamage()
        {
            explosionDamageList.Clear();
        }

        public void Draw(ref SpriteBatch spriteBatch, ref Vector2 offset)
        { 
            foreach(var single in explosionList)
                single.Draw (ref spriteBatch, ref offset);            
        }
    }
}
