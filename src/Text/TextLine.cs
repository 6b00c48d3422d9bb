/*
 * Holds one line of on-screen text that ages as Update is called, fades out over the second half
 * of its lifetime and reports when it has expired. Draw renders it with its current color and
 * scale.
 */
namespace SkyDiveGame.Text
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.GamerServices;       

    sealed class TextLine
    {
        Vector2 position;
        string text;
        Color originalColor;
        Color color;
        float scale;
        int TTL; // time is given in seconds
        /// <summary>
        /// An integer half made by shifting, so an odd TTL rounds down: a TTL of 5 gives 2.
        /// </summary>
        int halfTTL;
        float time;

        public TextLine(Vector2 position, string text, int TTL, Color color)
        {
            this.position = position;
            this.text = text;
            this.color = color;
            originalColor = color;
            scale = 1.0f;
            this.TTL = TTL;
            this.halfTTL = TTL >> 1;
            time = 0;

        }

        public bool Update(float elapsedTime)
        {
            // elapsedTime is divided by 1000, so callers pass milliseconds while time stays in
            // seconds, matching TTL.
            time += (elapsedTime / 1000.0f);
            // Returns true once the line has outlived TTL.
            if (time > TTL)
                return true;

            if (time > halfTTL)
                color = originalColor * (1.0f - ((time - halfTTL) / (TTL - halfTTL)));
            return false;
        }

        public void Draw(ref SpriteBatch spriteBatch, ref SpriteFont font)
        {
            spriteBatch.DrawString(font, text, position, color, 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
        }

        // getters and setters
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public int VerticalPosition
        {
            get { return (int)position.Y; }
            set { position.Y = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }
    }
}
