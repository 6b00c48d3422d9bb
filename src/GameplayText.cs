/*
 * Plain holder for a piece of on-screen text: its string, position and color, each with a
 * read-write property. A new instance starts at the origin in white, and Text stays null until
 * assigned.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;

namespace SkyDiveGame
{
    class GameplayText
    {
        protected string text;
        protected Vector2 position;
        protected Color color;

        public GameplayText()
        {
            text = null;
            position = new Vector2();
            color = Color.White;
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
    }
}
