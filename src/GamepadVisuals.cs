/*
 * Draws single gamepad button or stick images cut from one sprite sheet texture. The constructor
 * builds a table of source rectangles and loads the texture. Draw picks a rectangle by casting an
 * Images value to its index, so the enum order and the table order must match.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame
{
    class GamepadVisuals
    {
        Texture2D spriteSheet;
        /// <summary>
        /// Fourteen source rectangles, one per Images member, all 186 pixels tall and starting at
        /// y=1. From index 7 on, each x is pulled one more pixel left, so index 7 starts at 878 and
        /// index 13 at 1506.
        /// </summary>
        Rectangle[] frameRectangles;
        int frames;
        const float scale = 0.5f;

        public enum Images
        {
            LeftThumbstick,
            DPad,
            RightThumbstick,
            Back,
            Guide,
            Start,
            X,
            A,
            Y,
            B,
            RightBumper,
            RightTrigger,
            LeftTrigger,
            LeftBumper
        }

        public GamepadVisuals(ref ContentManager content)
        {
            frames = 14;
            frameRectangles = new Rectangle[frames];
            frameRectangles[0] = new Rectangle(1, 1, 151, 186);
            frameRectangles[1] = new Rectangle(154, 1, 184, 186);
            frameRectangles[2] = new Rectangle(340, 1, 149, 186);
            frameRectangles[3] = new Rectangle(491, 1, 81, 186);
            frameRectangles[4] = new Rectangle(574, 1, 136, 186);
            frameRectangles[5] = new Rectangle(712, 1, 84, 186);
            frameRectangles[6] = new Rectangle(798, 1, 78, 186);
            frameRectangles[7] = new Rectangle(879-1, 1, 78, 186);
            frameRectangles[8] = new Rectangle(959-2, 1, 78, 186);
            frameRectangles[9] = new Rectangle(1039-3, 1, 78, 186);
            frameRectangles[10] = new Rectangle(1119-4, 1, 216, 186);
            frameRectangles[11] = new Rectangle(1337-5, 1, 86, 186);
            frameRectangles[12] = new Rectangle(1425-6, 1, 86, 186);
            frameRectangles[13] = new Rectangle(1513-7, 1, 216, 186);

            spriteSheet = content.Load<Texture2D>("xboxControllerSpriteFont");
        }

        public void Draw(ref Vector2 position, ref Vector2 offset, ref SpriteBatch sb, Images image)
        {
            Vector2 renderAt = position + offset;
            // At scale 0.5 the first frame, 151 by 186, covers about 75.5 by 93 pixels at position
            // plus offset, drawn at layer depth 0.001.
            sb.Draw(spriteSheet, renderAt, frameRectangles[(int)image], Color.White, 0, Vector2.Zero, scale, SpriteEffects.None, 0.001f);
        }
    }
}
