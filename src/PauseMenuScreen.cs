namespace SkyDiveGame
{
    class PauseMenuScreen : MenuScreen
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PauseMenuScreen()
            : base("Paused")
        {

            // Create our menu entries.
            MenuEntry restartGameMenuEntry = new MenuEntry("Restart Level");
            // The order of creation doesn't matter; the order MenuEntries.Add runs in decides what
            // is shown, so Resume is listed first even though Restart is created first.
            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game");
            MenuEntry quitGameMenuEntry = new MenuEntry("Quit Game");

            // Hook up menu event handlers.
            resumeGameMenuEntry.Selected += OnCancel;
            restartGameMenuEntry.Selected += this.OnRestart;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(restartGameMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);
        }


        /// <summary>
        /// Event handler for when the Restart Game menu entry is selected.
        /// </summary>
        private void OnRestart(object sender, PlayerIndexEventArgs e)
        {
            // Restarting goes through a confirmation box, so the restart only runs when the box
            // raises Accepted.
            MessageBoxScreen confirmRestartMessageBox = new MessageBoxScreen("Are you sure you want to restart? All unsaved progress will be lost.");

            confirmRestartMessageBox.Accepted += ConfirmRestartMessageBoxAccepted;

            // The box is stacked on top of this pause screen for the same controlling player, so
            // only that player can answer it.
            ScreenManager.AddScreen(confirmRestartMessageBox, ControllingPlayer);
        }

        /// <summary>
        /// Event handler for when the Quit Game menu entry is selected.
        /// </summary>
        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {

            MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen("Are you sure you want to quit this game?");

            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);

        }

        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to quit" message box. This uses the loading screen to
        /// transition from the game back to the main menu screen.
        /// </summary>
        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Passing false for the loading flag and null for the player matches the other exits
            // to the main menu, which bring back the background and main menu screens.
            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen());
        }

        /// <summary>
        /// Rebuilds the mission from scratch by its number, so any in-mission progress is
        /// discarded.
        /// </summary>
        void ConfirmRestartMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // CurrentMission is set by each mission's constructor, for example Mission02 stores 2,
            // so it names the mission being played when paused.
            switch (GameStateManagementGame.PlayerOneID.CurrentMission)
            {
                case 1:
                    LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Mission01());
                    break;
                case 2:
                    LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Mission02());
                    break;
                case 3:
                    LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Mission03());
                    break;
                case 4:
                    LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Mission04());
                    break;
                case 5:
                    LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Mission05());
                    break;
                case 6:
                    LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Mission06());
                    break;
                case 7:
                    LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Mission07());
                    break;
                case 8:
                    LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Mission08());
                    break;
                case 9:
                    LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Mission09());
                    break;
                case 10:
                    LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Mission10());
                    break;
                // A mission number outside 1 to 10 loads nothing, and the confirmation box just
                // closes.
                default:
                    break;

            }
        }
    }

}
