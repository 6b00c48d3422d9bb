/*
 * Plain data holder: position, rotation, life, flags and scale as public fields, with no methods.
 */
#region using directives

using Microsoft.Xna.Framework;

#endregion

namespace SkyDiveGame
{
    class Smoke
    {
        
        public Vector2 position;
        public float rotation;
        public int life;
        public int flags;
        public float scale;
    }
}
