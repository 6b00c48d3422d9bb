/*
 * Lets player one choose a sidearm, rifle or submachine gun. The highlighted entry starts at the
 * index passed in. Choosing an entry stores its GunType in the player's gun slot and closes the
 * screen.
 */
using Microsoft.Xna.Framework.GamerServices;

namespace SkyDiveGame.Screens
{
    class WeaponSelectScreen : MenuScreen
    {
        public WeaponSelectScreen(int weaponID) 
            : base("Weapon Select")
        {
            MenuEntry pistolMenuEntry = new MenuEntry("Glock 17");
            MenuEntry rifleMenuEntry = new MenuEntry("Barrett M95");
            MenuEntry submachineMenuEntry = new MenuEntry("H&K MP5");

            pistolMenuEntry.Selected += PistolSelect;
            rifleMenuEntry.Selected += RifleSelect;
            submachineMenuEntry.Selected += SubmachineSelect;

            MenuEntries.Add(pistolMenuEntry);
            MenuEntries.Add(rifleMenuEntry);
            MenuEntries.Add(submachineMenuEntry);

            // The ID is used as a menu index, in the order the entries were added: 0 is the
            // pistol, 1 the rifle and 2 the submachine gun.
            SelectedEntry = weaponID;
        }

        protected void PistolSelect(object sender, PlayerIndexEventArgs e)
        {
            // The enum value is stored as an int in the slot, and the screen then removes itself.
            GameStateManagementGame.PlayerOneID.GunSlot = (int)GunType.Pistol;
            ExitScreen();
        }

        protected void RifleSelect(object sender, PlayerIndexEventArgs e)
        {
            GameStateManagementGame.PlayerOneID.GunSlot = (int)GunType.Rifle;
            ExitScreen();
        }

        protected void SubmachineSelect(object sender, PlayerIndexEventArgs e)
        {
            GameStateManagementGame.PlayerOneID.GunSlot = (int)GunType.SubMachine;
            ExitScreen();
        }


    }
}
