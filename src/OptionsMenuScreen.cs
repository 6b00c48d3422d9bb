/*
 * Builds an options menu with a music volume entry, a save entry and a cancel entry. Selecting the
 * volume entry changes SoundEngine.MusicVolume at once. Saving copies that value to the player
 * profile and raises a storage save request before closing the screen.
 */
using Microsoft.Xna.Framework;

namespace SkyDiveGame
{
    class OptionsMenuScreen : MenuScreen
    {
        MenuEntry musicVolumeEntry;
        
        public OptionsMenuScreen() : base("Options")
        {             
            musicVolumeEntry = new MenuEntry("Music Volume: " + SoundEngine.MusicVolume);
            
            MenuEntry saveAndExitEntry = new MenuEntry("Save and Exit");
            MenuEntry cancelEntry = new MenuEntry("Cancel Changes");

            musicVolumeEntry.Selected += MusicVolumeEntrySelected;

            saveAndExitEntry.Selected += SaveAndExitEntrySelected;            
            cancelEntry.Selected += OnCancel;            

            MenuEntries.Add(musicVolumeEntry);
            
            MenuEntries.Add(saveAndExitEntry);
            MenuEntries.Add(cancelEntry);
        }

        void MusicVolumeEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            int volume = SoundEngine.MusicVolume;
            // Steps through 0 to 10 and wraps around, so 10 goes to 11 and then to 0.
            if (++volume > 10)
                volume = 0;

            SoundEngine.MusicVolume = volume;
            musicVolumeEntry.Text = "Music Volume: " + volume;
        }

        void SaveAndExitEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            GameStateManagementGame.PlayerOneID.MusicVolume = SoundEngine.MusicVolume;
            GameStateManagementGame.StorageRequest = StorageRequestState.SaveRequested;
            // Closes the screen through the same handler the cancel entry uses.
            OnCancel(e.PlayerIndex);
        }
    }
}
