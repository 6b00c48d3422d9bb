/*
 * Holds a position and an integer life count, with no behaviour.
 */
#region using directives

using Microsoft.Xna.Framework;

#endregion

namespace SkyDiveGame
{
    class Fire
    {
        #region Fields
        public Vector2 position;
        public int life;
        #endregion
    }
}
