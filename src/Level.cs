/*
 * Read-only description of one level's look: sky color, two cloud layer values, a particle count,
 * whether god rays are added, sun height and horizontal position, and ambient light. Each
 * construction takes the next number from a static counter, so the first Level built gets LevelID
 * 1, the second 2, and so on. The number follows creation order, not any constructor argument.
 */
using Microsoft.Xna.Framework;

namespace SkyDiveGame
{
    class Level
    {
        /// <summary>
        /// Static and never reset here, so numbering continues across every Level created while the
        /// program runs.
        /// </summary>
        private static int levels = 0;
        private int level;

        private Color skyColor;
        private float cloudLayer1;
        private float cloudLayer2;
        private int particles;

        private bool addGodRays;
        private float sunHeight;
        private float sunXpos;
        private float ambientLight;

        public Level(Color skyColor, float cloudLayer1, float cloudLayer2, int particles, bool addGodRays, float sunHeight, float sunXpos, float ambientLight)
        {
            this.skyColor = skyColor;
            this.cloudLayer1 = cloudLayer1;
            this.cloudLayer2 = cloudLayer2;
            this.particles = particles;

            this.addGodRays = addGodRays;
            this.sunHeight = sunHeight;
            this.sunXpos = sunXpos;
            this.ambientLight = ambientLight;
            this.level = ++Level.levels;
        }

        public int LevelID
        {
            get { return level; }
        }

        public Color SkyColor
        {
            get { return skyColor; }
        }

        public float CloudLayer1
        {
            get { return cloudLayer1; }
        }

        public float CloudLayer2
        {
            get { return cloudLayer2; }
        }

        public int Particles
        {
            get { return particles; }
        }

        public bool AddGodRays
        {
            get { return addGodRays; }
        }

        public float SunHeight
        {
            get { return sunHeight; }
        }

        public float SunXpos
        {
            get { return sunXpos; }
        }

        public float AmbientLight
        {
            get { return ambientLight; }
        }
    }
}
