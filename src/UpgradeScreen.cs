/*
 * Upgrades menu listing the pistol, SMG, rifle and items categories plus a Back entry. Choosing a
 * category pushes its upgrade screen on top for the player who chose it, and Back uses the
 * inherited cancel handler. Update clears MenuText whenever the highlighted entry changes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace SkyDiveGame
{
    class UpgradeScreen : MenuScreen
    {
        /// <summary>
        /// With -1 no entry matches on the first update, so the text is cleared then and each time
        /// the selection changes.
        /// </summary>
        int lastSelected = -1;

        public UpgradeScreen() : base("Upgrades")
        {
            MenuEntry backMenuEntry = new MenuEntry("Back");
            MenuEntry pistolMenuEntry = new MenuEntry("Glock 17");
            MenuEntry smgMenuEntry = new MenuEntry("H&K MP5");
            MenuEntry rifleMenuEntry = new MenuEntry("Barret M95");
            MenuEntry itemsMenuEntry = new MenuEntry("Items");
            
            backMenuEntry.Selected += OnCancel;
            pistolMenuEntry.Selected += this.PistolSelected;
            smgMenuEntry.Selected += this.SubSelected;
            rifleMenuEntry.Selected += this.RifleSelected;
            itemsMenuEntry.Selected += this.ItemsSelected;
            
            
            // Entries are added in a different order from their creation: Back goes last at
            // position 4, after the four categories at positions 0 to 3.
            MenuEntries.Add(pistolMenuEntry);
            MenuEntries.Add(smgMenuEntry);
            MenuEntries.Add(rifleMenuEntry);
            MenuEntries.Add(itemsMenuEntry);
            MenuEntries.Add(backMenuEntry);
        }

        protected void PistolSelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new PistolUpgradeScreen(), e.PlayerIndex);
        }
        
        /// <summary>
        /// The SMG entry is wired to this handler, which opens SubmachineUpgradeScreen.
        /// </summary>
        protected void SubSelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new SubmachineUpgradeScreen(), e.PlayerIndex);
        }

        protected void RifleSelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new RifleUpgradeScreen(), e.PlayerIndex);
        }

        protected void ItemsSelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ItemsUpgradeScreen(), e.PlayerIndex);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,bool coveredByOtherScreen)
        {
            // Clears the shared MenuText once for each change of selection, before the base menu
            // update runs.
            if (selectedEntry != lastSelected)
            {
                MenuText.Clear();
                lastSelected = selectedEntry;
            }            

            base.Update(gameTime, otherScreenHasFocus,coveredByOtherScreen);
        }
    }
}
