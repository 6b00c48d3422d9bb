/*
 * Shows a menu of five item choices for one of player one's three loadout slots and stores the
 * chosen item in that slot. The constructor takes the slot's current value, which sets the first
 * highlighted entry, and the slot number, which it keeps in slotIndex. Each entry's handler
 * switches on slotIndex to pick whether SlotOne, SlotTwo or SlotThree receives its ItemId as an
 * int, then closes the screen. The values live in GameStateManagementGame.PlayerOneID, which
 * LoadoutScreen reads back for its labels.
 */
using Microsoft.Xna.Framework;

namespace SkyDiveGame.Screens
{
	/// <summary>
	/// The item select menu lets the player choose
	/// the item held in one of the loadout slots.
	/// </summary>
	class ItemSelectScreen : MenuScreen
    {
        /// <summary>
        /// Holds slot number 1, 2 or 3; any other value matches no case, so every handler writes
        /// nothing and only exits.
        /// </summary>
        private int slotIndex;
		/// <summary>
		/// Constructor.
		/// </summary>
		public ItemSelectScreen(int lastSelItem, int slotIndex) : base("Item Select")
		{
			// Create our menu entries.
            // the order must match the value of ItemId
			MenuEntry emptyMenuEntry = new MenuEntry("Empty");
			MenuEntry healthpackMenuEntry = new MenuEntry("Health Pack");
			MenuEntry healthboostMenuEntry = new MenuEntry("Health Boost");
			MenuEntry forcefieldMenuEntry = new MenuEntry("Force Field");
			MenuEntry extraammoMenuEntry = new MenuEntry("Extra Ammo");

			// Hook up menu event handlers.
            emptyMenuEntry.Selected += EmptySelect;
            healthpackMenuEntry.Selected += HealthpackSelect;
            healthboostMenuEntry.Selected += HealthboostSelect;
            forcefieldMenuEntry.Selected += ForcefieldSelect;
            extraammoMenuEntry.Selected += ExtraammoSelect;

			// Add entries to the menu.
			MenuEntries.Add(emptyMenuEntry);
			MenuEntries.Add(healthpackMenuEntry);
			MenuEntries.Add(healthboostMenuEntry);
			// This add order, not the creation order above, sets each entry's position in the
			// menu: Empty, Health Pack, Health Boost, Extra Ammo, Force Field.
			MenuEntries.Add(extraammoMenuEntry);
            MenuEntries.Add(forcefieldMenuEntry);
            this.slotIndex = slotIndex;
            // The highlight starts one position past the stored value; for lastSelItem 2,
            // SelectedEntry is 3, the fourth entry added, which is Extra Ammo.
            SelectedEntry = lastSelItem + 1;
		}

        /// <summary>
        /// Each handler below has the same shape and differs only in the ItemId written; the cast
        /// stores the enum as the int that the slot fields hold.
        /// </summary>
        protected void EmptySelect(object sender, PlayerIndexEventArgs e)
        {
            switch (slotIndex)
            {
                case 1:
                    GameStateManagementGame.PlayerOneID.SlotOne = (int)ItemId.empty;
                    break;
                case 2:
                    GameStateManagementGame.PlayerOneID.SlotTwo = (int)ItemId.empty;
                    break;
                case 3:
                    GameStateManagementGame.PlayerOneID.SlotThree = (int)ItemId.empty;
                    break;
            }
            // The screen closes after any selection, including when slotIndex matched no case.
            ExitScreen();
        }
        protected void HealthpackSelect(object sender, PlayerIndexEventArgs e)
        {
            switch (slotIndex)
            {
                case 1:
                    GameStateManagementGame.PlayerOneID.SlotOne = (int)ItemId.healthPack;
                    break;
                case 2:
                    GameStateManagementGame.PlayerOneID.SlotTwo = (int)ItemId.healthPack;
                    break;
                case 3:
                    GameStateManagementGame.PlayerOneID.SlotThree = (int)ItemId.healthPack;
                    break;
            }
            ExitScreen();
        }
        protected void HealthboostSelect(object sender, PlayerIndexEventArgs e)
        {
            switch (slotIndex)
            {
                case 1:
                    GameStateManagementGame.PlayerOneID.SlotOne = (int)ItemId.healthBoost;
                    break;
                case 2:
                    GameStateManagementGame.PlayerOneID.SlotTwo = (int)ItemId.healthBoost;
                    break;
                case 3:
                    GameStateManagementGame.PlayerOneID.SlotThree = (int)ItemId.healthBoost;
                    break;
            }
            ExitScreen();
        }
        /// <summary>
        /// Writes ItemId.forceField into the chosen slot; its entry is the last one added to the
        /// menu.
        /// </summary>
        protected void ForcefieldSelect(object sender, PlayerIndexEventArgs e)
        {
            switch (slotIndex)
            {
                case 1:
                    GameStateManagementGame.PlayerOneID.SlotOne = (int)ItemId.forceField;
                    break;
                case 2:
                    GameStateManagementGame.PlayerOneID.SlotTwo = (int)ItemId.forceField;
                    break;
                case 3:
                    GameStateManagementGame.PlayerOneID.SlotThree = (int)ItemId.forceField;
                    break;
            }
            ExitScreen();
        }
        /// <summary>
        /// Writes ItemId.extraAmmo, whose entry sits fourth in the menu.
        /// </summary>
        protected void ExtraammoSelect(object sender, PlayerIndexEventArgs e)
        {
            switch (slotIndex)
            {
                case 1:
                    GameStateManagementGame.PlayerOneID.SlotOne = (int)ItemId.extraAmmo;
                    break;
                case 2:
                    GameStateManagementGame.PlayerOneID.SlotTwo = (int)ItemId.extraAmmo;
                    break;
                case 3:
                    GameStateManagementGame.PlayerOneID.SlotThree = (int)ItemId.extraAmmo;
                    break;
            }
            ExitScreen();
        }



	}
}
