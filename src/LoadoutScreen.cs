/*
 * Builds the loadout menu for player one's weapon slot and three item slots, labelling each entry
 * by turning the stored int id into a display name through a switch. Selecting the weapon entry
 * pushes a WeaponSelectScreen, and each item entry pushes an ItemSelectScreen that gets the slot's
 * current value and its slot number. Each time Activated is raised, all four labels are rebuilt
 * from GameStateManagementGame.PlayerOneID, so values written there by those screens show once it
 * is raised again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SkyDiveGame.Screens;

namespace SkyDiveGame
{
    class LoadoutScreen : MenuScreen
    {
		MenuEntry weapons;

		MenuEntry item1;
		MenuEntry item2;
		MenuEntry item3;

		public LoadoutScreen() : base("Loadout")
		{
			MenuEntry backMenuEntry = new MenuEntry("Back");

			backMenuEntry.Selected += OnCancel;
			this.Activated += ScreenActive;
			// Running this before Back is added puts the entries in the order weapon, item 1, item
			// 2, item 3, Back.
			InitializeItems();

			MenuEntries.Add(backMenuEntry);
		}

		private void InitializeItems()
		{
			weapons = new MenuEntry(GetWeaponName(GameStateManagementGame.PlayerOneID.GunSlot));

			item1 = new MenuEntry(GetItemName(GameStateManagementGame.PlayerOneID.SlotOne));
			item2 = new MenuEntry(GetItemName(GameStateManagementGame.PlayerOneID.SlotTwo));
			item3 = new MenuEntry(GetItemName(GameStateManagementGame.PlayerOneID.SlotThree));

			weapons.Selected += WeaponSelect;

			item1.Selected += Item1Select;
			item2.Selected += Item2Select;
			item3.Selected += Item3Select;

			MenuEntries.Add(weapons);

			MenuEntries.Add(item1);
			MenuEntries.Add(item2);
			MenuEntries.Add(item3);
		}

		/// <summary>
		/// Any id outside the three listed gun types yields an empty label rather than an
		/// exception.
		/// </summary>
		private string GetWeaponName(int weaponID)
		{
			switch ((GunType)weaponID)
			{
				case GunType.Pistol:
					return "Glock 17";

				case GunType.Rifle:
					return "Barrett M95";

				case GunType.SubMachine:
					return "H&K MP5";

				default:
					return "";
			}
		}

		private string GetItemName(int itemType)
		{
			switch ((ItemId)itemType)
			{
				case ItemId.empty:
					return "Empty";

				case ItemId.healthPack:
					return "Health Pack";

				case ItemId.healthBoost:
					return "Health Boost";

				case ItemId.forceField:
					return "Force Field";

				case ItemId.extraAmmo:
					return "Extra Ammo";
				// Unknown ids give an empty label, which differs from the Empty text used for
				// ItemId.empty.
				default:
					return "";
			}
		}

		/// <summary>
		/// Reads the same four slots as InitializeItems, which sets the labels only once, at
		/// construction.
		/// </summary>
		void ScreenActive(object sender, EventArgs e)
		{
			weapons.Text = GetWeaponName(GameStateManagementGame.PlayerOneID.GunSlot);
			item1.Text = GetItemName(GameStateManagementGame.PlayerOneID.SlotOne);
			item2.Text = GetItemName(GameStateManagementGame.PlayerOneID.SlotTwo);
			item3.Text = GetItemName(GameStateManagementGame.PlayerOneID.SlotThree);
		}

		/// <summary>
		/// Event handler for the weapon select menu entry.
		/// </summary>
		protected void WeaponSelect(object sender, PlayerIndexEventArgs e)
		{
            ScreenManager.AddScreen(new WeaponSelectScreen(GameStateManagementGame.PlayerOneID.GunSlot), e.PlayerIndex);
		}

		/// <summary>
		/// event handler for the item 1 menu entry.
		/// </summary>
		private void Item1Select(object sender, PlayerIndexEventArgs e)
		{
            // The second argument tells ItemSelectScreen which slot field to write, and it takes
            // effect only as 1, 2 or 3.
            ScreenManager.AddScreen(new ItemSelectScreen(GameStateManagementGame.PlayerOneID.SlotOne, 1),e.PlayerIndex);
		}

		/// <summary>
		/// event handler for item 2 menu entry.
		/// </summary>
		private void Item2Select(object sender, PlayerIndexEventArgs e)
		{
            ScreenManager.AddScreen(new ItemSelectScreen(GameStateManagementGame.PlayerOneID.SlotTwo, 2),e.PlayerIndex);
		}

		/// <summary>
		/// event handler for item 3 menu entry.
		/// </summary>
		private void Item3Select(object sender, PlayerIndexEventArgs e)
		{
            ScreenManager.AddScreen(new ItemSelectScreen(GameStateManagementGame.PlayerOneID.SlotThree, 3), e.PlayerIndex);
		}
    }
}
