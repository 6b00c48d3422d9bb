/*
 * Holds a screen rectangle together with a matching graphics Viewport. Each setter writes both the
 * field and the viewport, so the two never differ. GetViewport copies the Viewport struct out, so
 * changes to the copy do not reach the View.
 */
#region using directives

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace SkyDiveGame
{
    class View
    {
        #region Fields
        int width;
        int height;
        int x;
        int y;

        Viewport viewport;
        #endregion

        public View( int x, int y, int width, int height ) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;

            viewport = new Viewport( x, y, width, height );
        }

        #region Properties

        /// <summary>
        /// Copy whole viewport - including width and height
        /// </summary>
        public void GetViewport( out Viewport viewport ) {
            viewport = this.viewport;
        }
        public int Width {
            get { return width; }
            // Width, Height, X and Y all update the viewport along with the field; setting only
            // the field would let the two drift apart.
            set { width = value; viewport.Width = value; }
        }
        public int Height {
            get { return height; }
            set { height = value; viewport.Height = value; }
        }
        public int X {
            get { return x; }
            set { x = value; viewport.X = value; }
        }
        public int Y {
            get { return y; }
            set { y = value; viewport.Y = value; }
        }
        #endregion

    }
}
