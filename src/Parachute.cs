/*
 * Falling object created at the position of the object it carries, which it attaches to itself in
 * the constructor once its attached list exists.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame
{
    class Parachute : FallingObject
    {
        public Parachute(ref FallingObject fallingObject, ref Texture2D chuteTexture) : base(fallingObject.Position, 0, 0, ref chuteTexture)
        {
            attachedObjects = new List<FallingObject>();

            this.Attach(ref fallingObject);
        }
    }
}
