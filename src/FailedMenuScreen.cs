/*
 * Menu shown when a mission fails, with entries to restart the level or quit to the main menu.
 * Neither entry acts at once: each pushes a confirmation message box for the controlling player.
 * Only that box's Accepted handler does the work. Restart rebuilds the mission whose number is
 * stored in player one's CurrentMission, and quit hands a background and the main menu to
 * LoadingScreen.
 */
using Microsoft.Xna.Framework;

namespace SkyDiveGame
{
    class FailedMenuScreen : MenuScreen
    {
        public FailedMenuScreen()
            : base("Mission Failed")
        {
            // Create our menu entries.
            MenuEntry restartGameMenuEntry = new MenuEntry("Restart Level");
            MenuEntry quitGameMenuEntry = new MenuEntry("Quit Game");

            // Hook up menu event handlers.
            restartGameMenuEntry.Selected += OnRestart;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(restartGameMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);
        }

        /// <summary>
        /// The actual restart is done by ConfirmRestartMessageBoxAccepted once the player accepts
        /// this box.
        /// </summary>
        void OnRestart(object sender, PlayerIndexEventArgs e)
        {
            MessageBoxScreen confirmRestartMessageBox = new MessageBoxScreen("Are you sure you want to restart? All unsaved progress will be lost.");
            confirmRestartMessageBox.Accepted += ConfirmRestartMessageBoxAccepted;
            ScreenManager.AddScreen(confirmRestartMessageBox, ControllingPlayer);
        }

        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen("Are you sure you want to quit this game?");
            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;
            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
        }

        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Passes a new BackgroundScreen and MainMenuScreen to LoadingScreen with no
            // controlling player.
            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen());
        }

        void ConfirmRestartMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // CurrentMission is set by each mission's constructor; Mission07 sets it to 7. A value
            // outside 1..10 matches no case, so nothing loads.
            switch (GameStateManagementGame.PlayerOneID.CurrentMission)
            {
                // A new mission object is built so the level starts from its initial state. For
                // example, CurrentMission 7 creates a new Mission07, whose constructor stores 7
                // again.
                case 1: LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Mission01()); break;
                case 2: LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Mission02()); break;
                case 3: LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Mission03()); break;
                case 4: LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Mission04()); break;
                case 5:
                    LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Mission05());
                    break;
                case 6: LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Mission06()); break;
                case 7: LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Mission07()); break;
                case 8: LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Mission08()); break;
                case 9: LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Mission09()); break;
                case 10: LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Mission10()); break;
            }
        }
    }
}
