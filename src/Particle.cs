/*
 * Position and depth pair for one particle. The constructor raises any depth below 0.4 to 0.4, but
 * the Depth setter stores any value unchanged.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame
{
    class Particle
    {
        Vector2 position;
        float depth;

        public Particle(Vector2 position, float depth)
        {
            this.position = position;
            this.depth = Math.Max(depth, 0.4f);
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public float Depth
        {
            get { return depth; }
            set { depth = value; }
        }
    }
}
