using Microsoft.Xna.Framework;

namespace SkyDiveGame
{
    /// <summary>
    /// Root menu. Its entries open mission select, options and the about screen, and Exit asks for
    /// confirmation.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        #region Initialization

        public MainMenuScreen()
            : base("Project Windstorm")
        {
            // Create our menu entries.
            MenuEntry playGameMenuEntry = new MenuEntry("Mission Select");
            MenuEntry optionsMenuEntry = new MenuEntry("Options");
            MenuEntry infoMenuEntry = new MenuEntry("About");
            MenuEntry exitMenuEntry = new MenuEntry("Exit");

            // Hook up menu event handlers.
            playGameMenuEntry.Selected += LevelSelectMenuEntrySelected;
            optionsMenuEntry.Selected += OptionsMenuEntrySelected;
            infoMenuEntry.Selected += InfoMenuEntrySelected;
            // Exit goes through OnCancel, so selecting it and pressing cancel both bring up the
            // same confirmation box.
            exitMenuEntry.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(playGameMenuEntry);
            MenuEntries.Add(optionsMenuEntry);
            MenuEntries.Add(infoMenuEntry);
            MenuEntries.Add(exitMenuEntry);
            // The menu song starts only if the sound engine has finished loading. Otherwise this
            // screen opens silent.
            if (SoundEngine.loaded)
                SoundEngine.PlaySoftSong(SongID.SongOne, true);
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Event handler for when the Mission Select menu entry is selected.
        /// </summary>
        void LevelSelectMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Selecting mission select before the screen manager has loaded does nothing; the
            // player must select it again.
            if (ScreenManager.loaded)
                ScreenManager.AddScreen(new LevelSelectScreen(), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Options menu entry is selected.
        /// </summary>
        void OptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new OptionsMenuScreen(),  e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Info menu entry is selected.
        /// </summary>
        void InfoMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new Info(), e.PlayerIndex);
        }

        /// <summary>
        /// When the user cancels the main menu, ask if they want to exit the sample.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // Cancelling here shows a confirmation box instead of closing the screen.
            const string message = "Are you sure you want to exit this sample?";

            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(message);

            // Only Accepted is handled, so declining just closes the box and leaves the menu open.
            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;
            ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
        }

        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to exit" message box.
        /// </summary>
        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Exits the whole game, not only this screen.
            ScreenManager.Game.Exit();
        }

        #endregion
    }
}
