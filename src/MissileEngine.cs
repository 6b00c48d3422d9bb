/*
 * A capped, static pool of missiles shared by every caller, since each field is static and the
 * constructor resets them. The Add overloads append a missile, optionally aim it at a target, and
 * play the launch sound if it is launched. Update advances live missiles, trails smoke between
 * each one's current and previous positions while in flight, and spawns a large explosion on
 * Exploding. It then removes exploding and dead missiles after the loop. Draw renders each missile
 * with the shared texture and centre origin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SkyDiveGame
{
    enum MissileState
    {
        Ready,
        Launched,
        Climbing,
        Seeking,
        Exploding
    }

    class MissileEngine
    {
        public static readonly int TTL = 2000;
        const float maxRadiusSq = 1.5e+6f;
        /// <summary>
        /// This caps the pool; Add drops any missile past this count without notice.
        /// </summary>
        public static readonly int maxMissiles = 20;
        /// <summary>
        /// This is the number of extra smoke puffs laid along each flying missile's path per frame.
        /// </summary>
        public static readonly int maxSmokeFiller = 3;     
        static List<Missile> missileList;
        /// <summary>
        /// This scratch array holds the indices to remove in one Update. It is sized to the cap, so
        /// it can hold every missile.
        /// </summary>
        static int[] deadMissiles;
        static Texture2D texture;
        static Vector2 origin;

        public MissileEngine(ref Texture2D spriteSheet)
        {
            missileList = new List<Missile>(maxMissiles);
            deadMissiles = new int[maxMissiles];
            texture = spriteSheet;
            // The origin is the centre of the missile sprite area, using a shift to halve each
            // side.
            origin = new Vector2(GameplayScreen.missileArea.Width >> 1, GameplayScreen.missileArea.Height >> 1);
        }

        public void Add(Vector2 position, Vector2 velocity, Vector2 direction, bool launched)
        {
            if (missileList.Count < maxMissiles)
            {
                missileList.Add(new Missile(position, velocity, direction, launched));
                if (launched)
                    SoundEngine.AddSound(position, velocity, Sounds.MissileLaunch, true);
            }
        }

        public void Add<T>(Vector2 position, Vector2 velocity, Vector2 direction, bool launched, ref T target) where T : FallingObject
        {
            if (missileList.Count < maxMissiles)
            {
                // SetTarget takes a FallingObject by ref, so the target is copied into the local
                // fo, and that local is what is passed.
                FallingObject fo = target;
                Missile missile = new Missile(position, velocity, direction, launched);                
                missile.SetTarget(ref fo);
                missileList.Add(missile);
                if (launched)
                    SoundEngine.AddSound(position, velocity, Sounds.MissileLaunch, true);
            }
        }

        /// <summary>
        /// This gives the most recently added missile, or null when the pool is empty.
        /// </summary>
        public void GetLastMissile(out Missile missile)
        {
            if (missileList.Count > 0)
                missile = missileList[missileList.Count - 1];
            else
                missile = null;
        }

        public void SetAllTargets<T>(ref T target) where T : FallingObject
        {
            FallingObject fo = target;
            foreach (Missile m in missileList)          
                m.SetTarget(ref fo);            
        }
        
        public void Update(float time, Vector2 cameraPosition)
        {
            if (missileList.Count == 0)
                return;

            // The index is counted by hand because the loop uses foreach.
            int i = -1;
            int lastDeadMissile = -1;

            foreach (Missile m in missileList)
            {
                i++;

                if (m.Alive == true)
                {
                    // The state is read before m.Update, so the switch acts on the state the
                    // missile had at the start of this frame.
                    MissileState state = m.MissileState;
                    m.Update(time);
                    
                    switch (state)
                    {
                        case MissileState.Ready:
                            break;
                        case MissileState.Launched:
                        case MissileState.Climbing:
                        case MissileState.Seeking:
                            {
                                Vector2 a, b, lerped;
                                a = m.Position;
                                b = m.PreviousPosition;
                                // With maxSmokeFiller 3, c is 4 and the amounts are 0, 0.25, 0.5
                                // and 0.75. Smoke is placed from the current position back toward
                                // the previous one, without reaching it.
                                float c = maxSmokeFiller + 1;                                
                                for (float j = 0; j <= maxSmokeFiller; j++)
                                {
                                    float amount = j / c;                                                                        
                                    Vector2.Lerp(ref a, ref b, amount, out lerped);
                                    SmokeEngine.Add(lerped, 0);
                                }
                                break;
                            }
                        case MissileState.Exploding:
                            ExplosionEngine.Add(m.Position,ExplosionType.Large);                            
                            // Indices are recorded in increasing order, as the list is walked
                            // forward.
                            deadMissiles[++lastDeadMissile] = i;
                            break;

                    }
                }
                else                                    
                    deadMissiles[++lastDeadMissile] = i;                
            }

            // Removal runs from the highest index down so earlier removals do not shift indices
            // still waiting. For example, indices [1, 3] remove 3 first and then 1.
            for (int k = lastDeadMissile; k >= 0; k--)
                missileList.RemoveAt(deadMissiles[k]);
                        
        }

        public void Draw(ref SpriteBatch spriteBatch, ref Vector2 offset)
        {
            foreach (Missile m in missileList)
                m.Draw(ref texture, ref origin, ref spriteBatch, ref offset);            
        }
    }
}
