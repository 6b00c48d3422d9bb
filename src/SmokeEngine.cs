/*
 * Simulates and draws smoke and fire puffs kept in a shared static list. Add and CreateFire queue
 * puffs and fire emitters. Update ages them, culls them to the camera window and records the
 * indices of visible puffs, and Draw renders only those indices. Lifetimes count down from 100 and
 * also index precomputed colour tables, so a puff's colour changes as its life drops.
 * Update(object) fits a WaitCallback and sets the ManualResetEvent when it finishes; Draw reads
 * the lists as Update left them, so the two must not overlap.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Threading;

namespace SkyDiveGame
{
    class SmokeEngine
    {
        const float fireClimbRate = 3f;
        private static readonly Color fireColorOne = Color.DarkOrange;
        private static readonly Color fireColorTwo = Color.DarkRed;
        private static readonly Color fireColorThree = Color.Black;
        private static readonly Color fireColorFour = Color.Transparent;
        const int maximumSmokeParticles = 3000;
        const float TTL = 100f;
        const int fireTTL = 100;
        private Vector2 direction;

        /// <summary>
        /// Static so that the static Add and CreateFire methods can reach them; each new
        /// SmokeEngine replaces all four.
        /// </summary>
        private static List<Smoke> smokeList;
        private static int[] drawableSmoke;
        private static List<Fire> fireList;
        private static Random random;

        private ManualResetEvent mre;
        Texture2D spriteSheetTexture;
        Rectangle frameOne;
        Rectangle frameTwo;
        Vector2 origin;

       
        /// <summary>
        /// Culling window in world units; SetCamera moves its corner, while its size stays 1920 by
        /// 1080.
        /// </summary>
        private static Rectangle ScreenBounds = new Rectangle(0, 0, 1920, 1080);
        private static Vector2 ScreenFarBounds;
       


        Color[] whiteSmokeArray;
        Color[] fireArray;
        float elapsedTime;
        int drawableCount;
        bool bufferOne = true;

        public SmokeEngine(Vector2 direction, ref Texture2D spriteSheet)
        {
            this.direction = direction;
            smokeList = new List<Smoke>();
            // Holds indices into smokeList, not copies, for the puffs Update found on screen;
            // Update fills at most maximumSmokeParticles of them.
            drawableSmoke = new int[fireTTL * MissileEngine.maxMissiles * MissileEngine.maxSmokeFiller];
            fireList = new List<Fire>();
            random = new Random();
            
            
            spriteSheetTexture = spriteSheet;
            Rectangle portion = GameplayScreen.smokeArea;
            int halfWidth = (int)(portion.Width * 0.5f);
            int height = portion.Height;
            // The origin is the centre of one half-frame; for example, a 64 by 32 smoke area gives
            // 32-wide frames and an origin of (16, 16).
            this.origin.X = (int)(halfWidth * 0.5f);
            this.origin.Y = (int)(height * 0.5f);
            this.frameOne = new Rectangle(portion.X, portion.Y, halfWidth, height);
            this.frameTwo = new Rectangle(portion.X + halfWidth, portion.Y, halfWidth, height);
            
            this.elapsedTime = 0;
            this.drawableCount = 0;
  
            // The tables have 101 entries, so every life value from 0 to fireTTL can index them
            // directly.
            int tableLength = fireTTL + 1;
            whiteSmokeArray = new Color[tableLength];
            fireArray = new Color[tableLength];
            for (int i = 0; i < tableLength; i++)
            {
                float life = i / TTL;
                // Alpha rises with the square of life: i = 50 gives 0.5 squared, which is 0.25,
                // and i = 100 gives 1.
                life *= life;
                whiteSmokeArray[i] = new Color(1f, 1f, 1f, life);

                // Fire colour by life: 91 to 100 runs from DarkRed to DarkOrange, 81 to 90 from
                // Black to DarkRed, and 0 to 80 from Transparent to Black; for example, i = 95
                // sits halfway between DarkRed and DarkOrange.
                if (i > 90)
                    fireArray[i] = Color.Lerp(fireColorTwo, fireColorOne, (i-90)/10f);           
                else if (i > 80)
                    fireArray[i] = Color.Lerp(fireColorThree, fireColorTwo, (i - 80) / 10f);
                else
                    fireArray[i] = Color.Lerp(fireColorFour, fireColorThree, i/80f);
            }
        }

        public static void Add(Vector2 position, int smokeOrFire)
        {
            //Mixing -flags with the original logic flags (0 smoke, 1 fire)
            smokeOrFire &= 1;
            // After masking, flags keeps a random frame choice in bit 0 and the type in bit 1; for
            // example, smokeOrFire = 3 becomes 1, so flags ends up as 2 or 3.
            Smoke data = new Smoke();
            data.position = position;
            data.rotation = (float)random.NextDouble();//rotation
            data.life = fireTTL; //ttl
            data.flags = random.Next(0, 2) | (smokeOrFire) << 1;
            data.scale = 0f;
            smokeList.Add(data);
        }

        public static void CreateFire(Vector2 position)
        {
            Fire data = new Fire();
            data.position = position;
            data.life = fireTTL;
            fireList.Add(data);
        }

        public void SetElapsed(float time)
        {
            elapsedTime = time;
        }

        public void SetCamera(Vector2 cameraPosition)
        {
            ScreenBounds.X = -(int)(cameraPosition.X);
            ScreenBounds.Y = -(int)(cameraPosition.Y);

            ScreenFarBounds.X = ScreenBounds.X + ScreenBounds.Width;
            ScreenFarBounds.Y = ScreenBounds.Y + ScreenBounds.Height;
        }

        public void SetManualResetEvent(ref ManualResetEvent mre)
        {
            this.mre = mre;
        }


        public void Update(object stateInfo)
        {
            int smokeTrailCount = fireList.Count;
            int i = 0;
            while (i < smokeTrailCount)
            {
                Fire fire = fireList[i];
                // Each fire emitter adds one fire puff per Update until its life drops below zero;
                // RemoveAt with i-- and then i++ keeps i on the element that shifted into the gap.
                if (fire.life-- < 0)
                {
                    fireList.RemoveAt(i--);
                    smokeTrailCount--;
                }
                else
                    Add(fireList[i].position, 1);
                i++;
            }

            drawableCount = 0;
            smokeTrailCount = smokeList.Count;
            i = 0;
            while (i < smokeTrailCount)
            {
                Smoke smk = smokeList[i];
                // amount is taken from life before the decrement, so a puff at life 0 gets amount
                // 0 and is then removed at -1.
                float amount = smk.life-- / TTL;
                if (smk.life < 0)
                {
                    smokeList.RemoveAt(i--);
                    smokeTrailCount--;
                }
                else
                {
                    Vector2 position = smokeList[i].position;
                    if (position.X > ScreenBounds.X && position.Y > ScreenBounds.Y &&
                        position.X < ScreenFarBounds.X && position.Y < ScreenFarBounds.Y &&
                        smokeList[i].life >= 0)
                    {
                        // The fraction is squared, so life 50 gives amount 0.25 and scale 0.75; a
                        // puff starts near scale 0, grows toward 1, and spins faster while young.
                        amount *= amount;//interpolate better results
                        smokeList[i].rotation += amount * elapsedTime;
                        smokeList[i].scale = 1f - amount;

                        // Visible puffs beyond the cap are still aged but are not drawn this
                        // frame.
                        if (drawableCount < maximumSmokeParticles)
                            drawableSmoke[drawableCount++] = i;
                    }
                }
                i++;
            }

            // The event is set last, so a waiting thread only continues once drawableCount and the
            // index list are complete.
            if (mre != null)
                mre.Set();
        }

        public void Update(float time)
        {
            SetElapsed(time);
            Update(null);
        }




        public void Draw(ref Vector2 offset, ref SpriteBatch spriteBatch)
        {
            // Uses half the screen scale; world position plus offset is multiplied by it to reach
            // screen space.
            float scale = GameplayScreen.scale * 0.5f;
            Vector2 pos = default(Vector2);
            Smoke smk;
            for (int i = 0; i < drawableCount; i++)
            {
                int index = drawableSmoke[i];
                smk = smokeList[index];
                pos.X = (smk.position.X + offset.X) * scale;
                pos.Y = (smk.position.Y + offset.Y) * scale;
                // Bit 1 of flags picks the fire table over the white smoke table, and life, which
                // stays within 0 to 100 for drawn puffs, indexes it.
                spriteBatch.Draw(spriteSheetTexture, pos, ((smk.flags == 0) ? frameOne : frameTwo), ((smk.flags & 2) == 0) ? whiteSmokeArray[smk.life] : fireArray[smk.life], smk.rotation, origin, smk.scale, SpriteEffects.None, 0.5f);
            }
        }
    }
}
