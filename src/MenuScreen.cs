using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame
{
    /* Table of Contents:
     *     --> Abstract
     *     
     *     EntryMenu
     *     --> OptionsMenu
     *     --> LoadoutScreen
     *     --> NewGameMenuScreen
     *     --> UpgradeMenuScreen
     *         --> PistolUpgradeScreen
     *         --> RifleUpgradeScreen
     *         --> SubmachineUpgradeScreen
     *     --> LeaderboardScreen
     *     --> CreditsScreen
     */

    /// <summary>
    /// Base class for screens that contain a menu of options. The user can
    /// move up and down to select an entry, or cancel to back out of the screen.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Selectable entries; selectedEntry indexes this list only.
        /// </summary>
        List<MenuEntry> menuEntries = new List<MenuEntry>();
        /// <summary>
        /// Extra text lines drawn below the entries. They are updated and drawn but never selected
        /// or navigated to.
        /// </summary>
        List<MenuEntry> menuText = new List<MenuEntry>();
        protected int selectedEntry = 0;
        string menuTitle;

        #endregion

        #region Properties


        /// <summary>
        /// Gets the list of menu entries, so derived classes can add
        /// or change the menu contents.
        /// </summary>
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }
        protected IList<MenuEntry> MenuText
        {
            get { return menuText; }
        }
        protected int SelectedEntry
        {
            get { return selectedEntry; }
            set { selectedEntry = value; }
        }


        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            // Both transitions take half a second.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }


        #endregion

        #region Handle Input


        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Move to the previous menu entry?
            if (input.IsMenuUp(ControllingPlayer))
            {
                // Moving up from the first entry wraps to the last, and moving down from the last
                // wraps to the first. The select sound plays on every move, including wraps.
                selectedEntry--;
                SoundEngine.AddSound(Vector2.Zero, Vector2.Zero, Sounds.MenuSelect, false);
                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }

            // Move to the next menu entry?
            if (input.IsMenuDown(ControllingPlayer))
            {
                selectedEntry++;
                SoundEngine.AddSound(Vector2.Zero, Vector2.Zero, Sounds.MenuSelect, false);
                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }


            // Accept or cancel the menu?
            PlayerIndex playerIndex;
            
            // Select is checked before cancel, so if both fire in one frame only select is
            // handled.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                OnSelectEntry(selectedEntry, playerIndex);
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                OnCancel(playerIndex);
            }
        }


        /// <summary>
        /// Handler for when the user has chosen a menu entry.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            menuEntries[entryIndex].OnSelectEntry(playerIndex);
        }


        /// <summary>
        /// Handler for when the user has cancelled the menu.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            SoundEngine.AddSound(Vector2.Zero, Vector2.Zero, Sounds.MenuExit, false);
            // Clears all queued text so messages shown on this screen do not remain after it
            // closes.
            Text.TextEngine.ClearAll();
            ExitScreen();
        }


        /// <summary>
        /// Helper overload makes it easy to use OnCancel as a MenuEntry event handler.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }


        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the locations of the menu entries, giving the cursor a
        /// swinging animation when the selected entry changes.
        /// </summary>
        protected virtual void UpdateMenuEntryLocations()
        {
            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // start at Y = 175; each X value is generated per entry
            Vector2 position = new Vector2(0f, 175f);

            // update each menu entry's location in turn
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Each entry is centered: with a 1280 px viewport and a 200 px wide entry, X = 640
                // - 100 = 540.
                MenuEntry menuEntry = menuEntries[i];

                // each entry is to be centered horizontally
                position.X = ScreenManager.GraphicsDevice.Viewport.Width / 2 - menuEntry.GetWidth(this) / 2;

                // Entries slide in from the left on transition on and out to the right otherwise.
                // The offset is TransitionPosition squared: at 0.5 it is 0.25, so entries sit 64
                // px left while transitioning on, or 128 px right otherwise.
                if (ScreenState == ScreenState.TransitionOn)
                    position.X -= transitionOffset * 256;
                else
                    position.X += transitionOffset * 512;

                // set entry's position and move to the next entry's Y position
                menuEntry.Position = position;
                // Entries stack downward by their own height, starting at Y 175.
                position.Y += menuEntry.GetHeight(this);
            }

            // Text lines start 60 px below the last entry.
            position.Y += 60;
            // update each menu entry's location in turn
            for (int i = 0; i < menuText.Count; i++)
            {
                MenuEntry menuEntry = menuText[i];
                // Text lines use a fixed X of 900, independent of viewport width, but share the
                // entries' slide offsets.
                position.X = 900;

                if (ScreenState == ScreenState.TransitionOn)
                    position.X -= transitionOffset * 256;
                else
                    position.X += transitionOffset * 512;

                // set entry's position and move to the next entry's Y position
                menuEntry.Position = position;
                position.Y += menuEntry.GetHeight(this);
            }
        }


        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Update each nested MenuEntry object.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // An entry shows as selected only while this screen is active.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Update(this, isSelected, gameTime);
            }

            for (int i = 0; i < menuText.Count; i++)
            {
                menuText[i].Update(this, false, gameTime);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Positions are recomputed on every draw so they follow the current transition state.
            UpdateMenuEntryLocations();

             GraphicsDevice graphics = ScreenManager.GraphicsDevice;
             SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
             SpriteFont font = ScreenManager.Font;

             spriteBatch.Begin();

            // Draw each menu entry in turn.
             for (int i = 0; i < menuEntries.Count; i++)
             {
                 MenuEntry menuEntry = menuEntries[i];
                 bool isSelected = IsActive && (i == selectedEntry);
                 menuEntry.Draw(this, isSelected, gameTime);
             }

             for (int i = 0; i < menuText.Count; i++)
             {
                 menuText[i].Draw(this, false, gameTime);
             }

            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // Draw the menu title centered on the screen
            Vector2 titlePosition = new Vector2(graphics.Viewport.Width / 2, 80);
            // Half the measured size as origin centers the title on its position. The title fades
            // with TransitionAlpha and rises by up to 100 px as the screen transitions.
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;
            Color titleColor = Color.CornflowerBlue * TransitionAlpha;
            float titleScale = 1.25f;

            titlePosition.Y -= transitionOffset * 100;

            spriteBatch.DrawString(font, menuTitle, titlePosition, titleColor, 0,
                                   titleOrigin, titleScale, SpriteEffects.None, 0);

            spriteBatch.End();
        }


        #endregion
    }
}
