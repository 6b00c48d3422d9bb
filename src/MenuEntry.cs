/*
 * Represents one line of a menu that can raise a Selected event. Update snaps a highlight value to
 * 1 while the entry is selected and lets it decay to 0 otherwise; Draw turns that value into color
 * and size, fades everything with the owning screen's TransitionAlpha, and draws an optional image
 * to the right of the text.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame {
    class MenuEntry {
        string text;
        /// <summary>
        /// 1 while selected, falling to 0 afterwards.
        /// </summary>
        float selectionFade;
        Vector2 position;

        Color defaultColor = Color.BlueViolet;
        Color selectedColor = Color.GhostWhite;

        /// <summary>
        /// When true, the unselected color is ScreenManager.CustomColor instead of defaultColor.
        /// </summary>
        bool interpolatingColor = true;

        Texture2D image = null;

        public bool InterpolatingColor {
            get { return interpolatingColor; }
            set { interpolatingColor = value; }
        }

        public string Text {
            get { return text; }
            set { text = value; }
        }

        public Vector2 Position {
            get { return position; }
            set { position = value; }
        }

        public Color DefaultColor {
            get { return defaultColor; }
            set { defaultColor = value; }
        }

        public Texture2D Image {
            get { return image; }
            set { image = value; }
        }

        public event System.EventHandler<PlayerIndexEventArgs> Selected;

        public MenuEntry(string text) {
            this.text = text;
        }

        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex) {
            // With no subscribers nothing is raised.
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime) {
            float deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Decay is 1.5 per second: a released entry goes from 1 to 0 in about 0.67 s, 0.025
            // per frame at 60 fps.
            float fadeSpeed = deltaTime * 1.5f;

            if (isSelected)
                selectionFade = 1.0f;
            else
                selectionFade = System.Math.Max(selectionFade - fadeSpeed, 0);

        }

        public virtual void Draw(MenuScreen screen, bool isSelected,
                                GameTime gameTime) {
            // At fade 1 the selected color is used, at fade 0 the unselected one, with a blend in
            // between.
            Color color = Color.Lerp(selectedColor,(interpolatingColor) ? ScreenManager.CustomColor : defaultColor,1-selectionFade);

            // Scale is 3 while selected and returns to 1 once faded.
            float scale = 1 + 2f * selectionFade;

            color *= screen.TransitionAlpha;

            ScreenManager screenManager = screen.ScreenManager;

            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;

            // This origin centres the text vertically on position.Y.
            Vector2 origin = new Vector2(0, font.LineSpacing / 2);
            spriteBatch.DrawString(font, text, position, color, 0, origin, scale,SpriteEffects.None, 0);

            if (image != null) {
                // The image is placed after the text width, which GetWidth measures at scale 1.
                spriteBatch.Draw(image, new Rectangle((int)position.X + GetWidth(screen), (int)position.Y, image.Width, image.Height), 
                    Color.White * screen.TransitionAlpha);
            }

        }

        public virtual int GetHeight(MenuScreen screen) {
            return screen.ScreenManager.Font.LineSpacing;
        }

        public virtual int GetWidth(MenuScreen screen) {
            return (int)screen.ScreenManager.Font.MeasureString(Text).X;
        }


    }
}
