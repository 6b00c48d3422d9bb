using Microsoft.Xna.Framework.GamerServices;

namespace SkyDiveGame.Screens
{
    class WeaponSelectScreen : MenuScreen
    {
        public WeaponSelectScreen(int weaponID) 
            : base("Weapon Select")
        {
            // Entry order sets the slot index. The handlers below assign slots 0, 1 and 2,
            // matching the entry indices used by SelectedEntry.
            MenuEntry mW1 = new MenuEntry("Glock 17");
            MenuEntry mW2 = new MenuEntry("Barrett M95");
            MenuEntry mW3 = new MenuEntry("H&K MP5");

            mW1.Selected += PistolSelect;
            mW2.Selected += RifleSelect;
            mW3.Selected += SubmachineSelect;

            MenuEntries.Add(mW1);
            MenuEntries.Add(mW2);
            MenuEntries.Add(mW3);

            // Highlights the current weapon, so weaponID must be 0 to 2.
            SelectedEntry = weaponID;
        }

        protected void PistolSelect(object sender, PlayerIndexEventArgs e)
        {
            GameStateManagementGame.PlayerOneID.GunSlot = 0;
            ExitScreen();
        }

        protected void RifleSelect(object sender, PlayerIndexEventArgs e)
        {
            GameStateManagementGame.PlayerOneID.GunSlot = 1;
            ExitScreen();
        }

        protected void SubmachineSelect(object sender, PlayerIndexEventArgs e)
        {
            GameStateManagementGame.PlayerOneID.GunSlot = 2;
            ExitScreen();
        }


    }
}
