/*
 * Story action that draws a texture and moves its destination from the first position toward the
 * second as play time approaches its length. Load fills in whatever is still unset: the texture
 * from the filename, the source rectangle as the whole texture, and the destination as the source
 * rectangle.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame.Story
{
    class ImageAction : FrameAction
    {
        protected Texture2D texture;
        protected string filename;
        protected Rectangle srcRect;
        protected Rectangle destRect;
        protected Color tint = Color.White;
        protected float rotation;
        protected Vector2 origin;
        protected float depth;

        public ImageAction()
        {
            srcRect = Rectangle.Empty;
            destRect = Rectangle.Empty;
            rotation = 0;
            origin = Vector2.Zero;
            depth = 0.5f;
        }

        /// <summary>
        /// Rectangle.Empty marks a rectangle as unset, so one set explicitly to Empty also gets the
        /// default. A texture supplied through SetImageTexture skips loading by name.
        /// </summary>
        public override void Load(ref ContentManager content)
        {
            if (texture == null)
                texture = content.Load<Texture2D>(filename);

            if (srcRect == Rectangle.Empty)
                srcRect = new Rectangle(0, 0, texture.Width, texture.Height);

            if (destRect == Rectangle.Empty)
                destRect = srcRect;

            base.Load(ref content);
        }

        public virtual void SetTexture(string filename)
        {
            this.filename = filename;
        }

        public void SetImageTexture(ref Texture2D texture)
        {
            this.texture = texture;
        }

        /// <summary>
        /// Linear interpolation clamped to 0..1. With length 1000 and time 250, the destination
        /// sits a quarter of the way from positionOne to positionTwo, truncated to whole pixels.
        /// Before Play, time is 0 and the destination stays at positionOne. Width and height are
        /// kept; only X and Y move.
        /// </summary>
        public override void Update(float elapsedTime)
        {
            base.Update(elapsedTime);

            float itpA = MathHelper.Clamp(time / length, 0, 1);
            float itpB = 1 - itpA;

            Vector2 currPos;
            currPos.X = positionOne.X * itpB + positionTwo.X * itpA;
            currPos.Y = positionOne.Y * itpB + positionTwo.Y * itpA;

            destRect.X = (int)currPos.X;
            destRect.Y = (int)currPos.Y;
        }

        public override void Draw(ref SpriteBatch spriteBatch)
        {
            if (draw)
            {
                // The image is placed and rotated about its Origin.
                spriteBatch.Draw(texture, destRect, srcRect, tint, rotation, origin, SpriteEffects.None, depth);
            }
            base.Draw(ref spriteBatch);
        }

        public Rectangle SourceRectangle
        {
            get { return srcRect; }
            set { srcRect = value; }
        }

        public Rectangle DestinationRectangle
        {
            get { return destRect; }
            set { destRect = value; }
        }

        public Color Color
        {
            get { return tint; }
            set { tint = value; }
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public Vector2 Origin
        {
            get { return origin; }
            set { origin = value; }
        }

        public float Depth
        {
            get { return depth; }
            set { depth = value; }
        }
    }
}
