/*
 * Scrolling list of on-screen text lines capped at maxLines, all sharing one color and lifetime.
 * Add places each new line one spacing below the anchor and moves every older line up by 30,
 * dropping the oldest when full. freeSpace counts the remaining slots. Update counts the lines
 * whose TextLine.Update returns true and removes that many from the front of the list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame.Text
{
    sealed class TextModule
    {
        private const int lineSpacing = 30;

        List<TextLine> lines;
        Vector2 position;
        Color color;
        int TTL;

        int maxLines;
        int freeSpace;

        public TextModule(Vector2 position, Color color, int TTL, int maxLines)
        {
            this.position = position;
            this.color = color;
            this.TTL = TTL;
            this.maxLines = maxLines;

            lines = new List<TextLine>();
            freeSpace = maxLines;
        }

        public void Add(string text)
        {
            Vector2 newPosition;
            newPosition.X = position.X;
            newPosition.Y = position.Y + lineSpacing;

            TextLine line = new TextLine(newPosition, text, TTL, color);

            // With maxLines 3 and three lines shown, a fourth drops the oldest instead of taking a
            // slot, and freeSpace stays 0. With maxLines 0, RemoveAt(0) throws on the empty list.
            if (freeSpace == 0)
                lines.RemoveAt(0);
            else
                freeSpace--;

            lines.Add(line);
            for (int i = 0; i < lines.Count - 1; i++)
                lines[i].VerticalPosition -= lineSpacing;
        }

        /// <summary>
        /// Places a line at the given position without shifting the others, but it still uses a
        /// slot and can push out the oldest line.
        /// </summary>
        public void AddCustom(string text, Vector2 position)
        {
            TextLine line = new TextLine(position, text, TTL, color);

            if (freeSpace == 0)
                lines.RemoveAt(0);
            else
                freeSpace--;

            lines.Add(line);
        }

        public void Clear()
        {
            lines.Clear();
            freeSpace = maxLines;
        }

        public void Update(float time)
        {
            if (freeSpace == maxLines)
                return;

            int removeLines = 0;
            foreach (TextLine tl in lines)
                if (tl.Update(time)) removeLines++;

            for (int i = 0; i < removeLines; i++)
            {
                lines.RemoveAt(0);
                freeSpace++;
            }
        }

        public void Draw(ref SpriteBatch spriteBatch, ref SpriteFont font)
        {
            foreach (TextLine line in lines)
                line.Draw(ref spriteBatch, ref font);
        }
    }
}
