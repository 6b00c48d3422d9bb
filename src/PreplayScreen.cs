/*
 * A mission menu for one numbered level. It offers entries to start the mission, open loadout or
 * upgrade screens, and go back. Start stops the music, plays a start sound, and loads the mission
 * that matches the number.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace SkyDiveGame
{
    class PreplayScreen : MenuScreen
    {
        int levelNumber;
        public PreplayScreen(string level) : base("Mission " + level)
        {
            // The menu title uses the text as given, but the number is parsed from it. Text that
            // is not an integer makes int.Parse throw, so the screen is never built.
            levelNumber = int.Parse(level);
            MenuEntry mStart = new MenuEntry("Start");
            MenuEntry mLoadout = new MenuEntry("Loadout");
            MenuEntry mUpgrades = new MenuEntry("Upgrades");
            MenuEntry mBack = new MenuEntry("Back");

            mStart.Selected += StartEntrySelected;
            mLoadout.Selected += LoadoutEntrySelected;
            mBack.Selected += OnCancel;
            mUpgrades.Selected += UpgradeEntrySelected;

            MenuEntries.Add(mStart);
            MenuEntries.Add(mLoadout);
            MenuEntries.Add(mUpgrades);
            MenuEntries.Add(mBack);

        }

        private void StartEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            SoundEngine.StopSong();
            SoundEngine.AddSound(Vector2.Zero, Vector2.Zero, Sounds.MissionStart, false);
            // Only levels 1 to 10 load a mission. Any other number still stops the song and plays
            // the sound, then stays on this screen.
            switch (levelNumber)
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
            }
        }

        private void LoadoutEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Loadout and Upgrades are added on top of this screen, so leaving them returns here.
            this.ScreenManager.AddScreen(new LoadoutScreen(), e.PlayerIndex);
        }

        private void UpgradeEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            this.ScreenManager.AddScreen(new UpgradeScreen(), e.PlayerIndex);
        }
    }
}
