/*
 * Image action that shows a single cell of a sprite sheet cut into equal frames, numbered row by
 * row.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame.Story
{
    class AnimationAction : ImageAction
    {
        int frameWidth, frameHeight;
        int frameIndex;

        Rectangle currentFrame;
        int frameCount;
        int colCount;
        int rowCount;

        public AnimationAction()
        {

        }

        public override void Draw(ref SpriteBatch spriteBatch)
        {
            // Only the current cell is drawn; ImageAction's Draw would draw the whole srcRect over
            // it, so it is not called.
            if (draw)
            {
                spriteBatch.Draw(texture, destRect, currentFrame, tint, rotation, origin, SpriteEffects.None, depth);
            }
        }

        /// <summary>
        /// Overload that also takes the cell size; both dimensions are truncated to whole pixels.
        /// </summary>
        public void SetTexture(string filename, Vector2 frameSize)
        {
            this.filename = filename;
            this.frameWidth = (int)frameSize.X;
            this.frameHeight = (int)frameSize.Y;
        }

        /// <summary>
        /// Needs the texture to be loaded already, and builds the grid by whole division. Example:
        /// a 256x128 sheet with 64x64 cells gives 4 columns, 2 rows and 8 frames. The first frame
        /// rectangle takes srcRect's size, not the cell size.
        /// </summary>
        private void CountFrames()
        {
            if (texture == null)
                throw new Exception("Image must be initialized first.");

            int textureWidth = texture.Width;
            int textureHeight = texture.Height;

            colCount = textureWidth / frameWidth;
            rowCount = textureHeight / frameHeight;

            frameCount = colCount * rowCount;
            frameIndex = 0;

            currentFrame = new Rectangle(0, 0, srcRect.Width, srcRect.Height);
        }

        /// <summary>
        /// Maps a frame number to its cell row by row: with 4 columns, frame 6 is column 2, row 1,
        /// at (2*frameWidth, frameHeight). colCount is set only by CountFrames, and while it is 0
        /// the modulo throws DivideByZeroException.
        /// </summary>
        public void SetFrame(int frameIndex)
        {
            this.frameIndex = frameIndex;
            currentFrame.X = (frameIndex % colCount) * frameWidth;
            currentFrame.Y = (frameIndex / colCount) * frameHeight;
        }
    }
}
