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
using Microsoft.Xna.Framework.Storage;

namespace SkyDiveGame
{
    /// <summary>
    /// Manages a fixed size list of particles.
    /// </summary>
    class ParticleEngine
    {
        /// <summary>
        /// Particles may drift this many pixels past each edge before they count as out of bounds,
        /// so a recycled particle is never placed straight back inside the strip it just left.
        /// </summary>
        const int bias = 5;
        int minBounds; // To ensure that no particles are seen outside 
        //the viewport I use a smaller viewport
        int maxBoundsX;
        int maxBoundsY;
        int width;
        int height;
        int maxParticles; // fixed particles count
        List<Particle> particles; // Particles List

        Rectangle rectangle; // Texture rectangle
        Vector2 origin; // Origin position of the rectangle

        Texture2D texture;

        Vector2 referenceMotion; // to correct motion of relative particles

        /// <summary>
        /// Creates a new fixed amounts of particles to be managed by
        /// the ParticleEngine class.
        /// </summary>
        /// <param name="maximumParticles"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public ParticleEngine(int maximumParticles, int width, int height, ref Random rand, ref Texture2D texture)
        {
            maxParticles = maximumParticles;
            particles = new List<Particle>(maxParticles); // Particle list size set
            this.width = width;
            this.height = height;
            // Bounds run from -5 to width+5 and height+5. For example, a 1920 wide view gives an x
            // range of -5 to 1925.
            minBounds = -bias;
            maxBoundsX = width + bias;
            maxBoundsY = height + bias;
            // Set the texture and find its center
            this.texture = texture;
            // Define the default rectangle for a single particle
            rectangle = new Rectangle(0, 0, texture.Width, texture.Height);
            // Origin of the particle texture           
            origin = new Vector2(texture.Width >> 1, texture.Height >> 1);
            // Initialize must run after width, height and the texture are set, because each
            // particle is placed using width and height.
            Initialize(ref rand);
        }

        /// <summary>
        /// Function to initialize the particles based on the numbers specified
        /// in the constructor
        /// </summary>
        /// <param name="rand"></param>
        private void Initialize(ref Random rand)
        {            
            // Create all the paticles and add to the List.
            for (int i = 0; i < maxParticles; i++)
                particles.Add(new Particle(new Vector2(width * (float)rand.NextDouble(),
                    height * (float)rand.NextDouble()),
                    (float)rand.NextDouble()));
        }

        /// <summary>
        /// This function updates and organoizes particles
        /// </summary>
        /// <param name="rand">Passed in to save memory. Random class instance</param>
        public void Update(ref Random rand, Vector2 referenceMotion)
        {
            // Set the motion of reference in relative to you
            this.referenceMotion = referenceMotion;
            // if wind should go into the horizontal direction add it
            Vector2 wind = Environment.wind;
            // Each particle uses the previous random value as its x jitter and a new one as its y
            // jitter. This gives one fresh random draw per particle instead of two.
            float nextOffset;
            float lastOffset = (float) rand.NextDouble();
            // Update all the particles
            for (int i = 0; i < maxParticles; i++)
            {
                // Take out a single particle for easy call
                Particle p = particles[i];
                // if it crosses the screen view then recycle it 
                // (which is to place the particle on the other side)
                if (OutOfBounds(ref p))
                    Recycle(ref p);
                else
                {
                    // Jitter is always in [0,1), so particles also creep slowly right and down
                    // even when there is no wind or camera motion.
                    nextOffset = (float)rand.NextDouble();
                    // Default motion of particle in the perfect sky is zero.
                    // So we need to correct the particle motion to appear relative to the camera.
                    p.Position += (-referenceMotion +
                        wind + new Vector2(lastOffset, nextOffset)) * p.Depth;
                    // Recycled particles skip this step, so lastOffset is carried over to the next
                    // particle in the list.
                    lastOffset = nextOffset;
                }
            }
        }
        /// <summary>
        /// Checks to see if the particle is off the screen area
        /// </summary>
        /// <param name="particle"></param>
        /// <returns></returns>
        private bool OutOfBounds(ref Particle particle)
        {
            float x = particle.Position.X; 
            float y = particle.Position.Y; 
            // if it has crossed the max bounds or min bounds recycle the particle
            // show in other area of the screen 
            if (x > minBounds && x < maxBoundsX && y > minBounds && y < maxBoundsY)
                return false;
            // A particle exactly on a bound, such as x == -5, also counts as out of bounds.
            return true;
        }
        /// <summary>
        /// function to move the particle to the other side of the screen
        /// </summary>
        /// <param name="particle"></param>

        private void Recycle(ref Particle particle)
        {
            // Adding width before the modulo keeps a negative x positive. For example, x=-6 with
            // width 1920 gives 1914 % 1920 = 1914, then +5 = 1919 when the camera moves in +X, or
            // -5 = 1909 otherwise. When the camera moves in -X or not at all, x=1926 becomes 6-5 = 1.
            particle.Position =
                new Vector2(
                (particle.Position.X + width) % width +
                (referenceMotion.X > 0 ? bias : -bias),
                (particle.Position.Y + height) % height +
                (referenceMotion.Y > 0 ? bias : -bias));
        }

        /// <summary>
        /// Function to Render the Particles into the Backbuffer
        /// </summary>
        /// <param name="spriteBatch">Pass in from the GameLoop</param>
        public void Draw(ref SpriteBatch spriteBatch)
        {
            
            for (int i = 0; i < maxParticles; i++)
            {

                // Depth sets both the draw scale (0.1 times depth) and the layer depth, so nearer
                // particles are larger, move faster and sort by layer.
                spriteBatch.Draw(texture, particles[i].Position, rectangle, Color.White,
                    0, origin,
                    0.1f * particles[i].Depth,
                    SpriteEffects.None, particles[i].Depth);
            }
        }
    }
}
