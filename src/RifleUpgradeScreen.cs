/*
 * Menu screen that spends the first player's XP on rifle upgrades. Four selectable entries each
 * charge a flat 100 XP for one step of magazine capacity, fire rate, damage or reload rate, and
 * report the result or the shortfall through Text.TextEngine. Four blank entries added to MenuText
 * serve as a readout. Update rewrites them every frame from the player's current values, and for
 * the highlighted upgrade it appends the value after purchase and the cost.
 */
using System;
using Microsoft.Xna.Framework;

namespace SkyDiveGame
{
    class RifleUpgradeScreen : MenuScreen
    {
        /// <summary>
        /// Display-only entries whose text Update fills in; no handler is attached to them.
        /// </summary>
        MenuEntry clipcap;
        MenuEntry firerate;
        MenuEntry damage;
        MenuEntry reloadrate;
        /// <summary>
        /// Flat price of every upgrade, checked and subtracted in each handler and shown in the
        /// preview.
        /// </summary>
        private int upgrade_cost = 100;

        public RifleUpgradeScreen()
            : base("Barret M95 Upgrades")
        {
            // Create our menu entries.
            MenuEntry backMenuEntry = new MenuEntry("Back");
            MenuEntry clipMenuEntry = new MenuEntry("Magazine capacity");
            MenuEntry firerateMenuEntry = new MenuEntry("Fire rate");
            MenuEntry damageMenuEntry = new MenuEntry("Damage");
            MenuEntry reloadrateMenuEntry = new MenuEntry("Reload rate");

            clipcap = new MenuEntry("");
            firerate = new MenuEntry("");
            damage = new MenuEntry("");
            reloadrate = new MenuEntry("");
            MenuText.Add(clipcap);
            MenuText.Add(firerate);
            MenuText.Add(damage);
            MenuText.Add(reloadrate);
            
            // Hook up menu event handlers.
            backMenuEntry.Selected += OnCancel;
            clipMenuEntry.Selected += RifleClipSelected;
            firerateMenuEntry.Selected += RifleFirerateSelected;
            damageMenuEntry.Selected += RifleDamageSelected;
            reloadrateMenuEntry.Selected += RifleReloadrateSelected;

            // Add entries to the menu.
            MenuEntries.Add(clipMenuEntry);
            MenuEntries.Add(firerateMenuEntry);
            MenuEntries.Add(damageMenuEntry);
            MenuEntries.Add(reloadrateMenuEntry);
            // Back is added last, making it index 4; cases 0 to 3 in Update preview the upgrades
            // in the same order as the entries above.
            MenuEntries.Add(backMenuEntry);
        }

        /// <summary>
        /// XP equal to the cost is enough. On success capacity rises by 1 and two messages are
        /// queued, one for the gain and one for the XP spent. Otherwise nothing changes and only
        /// the shortfall message appears.
        /// </summary>
        protected void RifleClipSelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.PlayerOneID.XP >= upgrade_cost)
            {
                GameStateManagementGame.PlayerOneID.RifleClipCapacity += 1;
                Text.TextEngine.Add("Magazine capacity + " + 1, Text.TextModuleID.ItemDescription);
                GameStateManagementGame.PlayerOneID.XP -= upgrade_cost;
                Text.TextEngine.Add("- " + upgrade_cost + " XP", Text.TextModuleID.Experience);
            }
            else
            {
                Text.TextEngine.Add("Not Enough XP ", Text.TextModuleID.ItemDescription);
            } 
        }

        /// <summary>
        /// Fire rate is lowered by 0.01 but reported as a gain, matching Update, which displays 10
        /// minus the stored value. Example: a stored 0.5 displays as 9.5, and 9.51 after purchase.
        /// </summary>
        protected void RifleFirerateSelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.PlayerOneID.XP >= upgrade_cost)
            {
                GameStateManagementGame.PlayerOneID.RifleFireRate -= 0.01f;
                Text.TextEngine.Add("Fire rate + " + 0.01f, Text.TextModuleID.ItemDescription);
                GameStateManagementGame.PlayerOneID.XP -= upgrade_cost;
                Text.TextEngine.Add("- " + upgrade_cost + " XP", Text.TextModuleID.Experience);
            }
            else
            {
                Text.TextEngine.Add("Not Enough XP ", Text.TextModuleID.ItemDescription);
            }
        }

        protected void RifleDamageSelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.PlayerOneID.XP >= upgrade_cost)
            {
                GameStateManagementGame.PlayerOneID.RifleDamage += 1;
                Text.TextEngine.Add("Damage + " + 1, Text.TextModuleID.ItemDescription);
                GameStateManagementGame.PlayerOneID.XP -= upgrade_cost;
                Text.TextEngine.Add("- " + upgrade_cost + " XP", Text.TextModuleID.Experience);
            }
            else
            {
                Text.TextEngine.Add("Not Enough XP ", Text.TextModuleID.ItemDescription);
            }
        }

        /// <summary>
        /// Reload rate is lowered by 0.01 and shown as the raw stored value, so the readout goes
        /// down after a purchase, for example from 2 to 1.99.
        /// </summary>
        protected void RifleReloadrateSelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.PlayerOneID.XP >= upgrade_cost)
            {
                GameStateManagementGame.PlayerOneID.RifleReloadRate -= 0.01f;
                Text.TextEngine.Add("Reload rate - " + 0.01f, Text.TextModuleID.ItemDescription);
                GameStateManagementGame.PlayerOneID.XP -= upgrade_cost;
                Text.TextEngine.Add("- " + upgrade_cost + " XP", Text.TextModuleID.Experience);
            }
            else
            {
                Text.TextEngine.Add("Not Enough XP ", Text.TextModuleID.ItemDescription);
            }
        }

        #region Update and Draw

        /// <summary>
        /// Rebuilds all four readout strings every frame before the base update runs, with values
        /// rounded to two decimals.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            string clipcaptext = "Clip capacity: " + GameStateManagementGame.PlayerOneID.RifleClipCapacity;
            string damagetext = "Damage: " + GameStateManagementGame.PlayerOneID.RifleDamage;
            string fireratetext = "Fire rate: " + Math.Round(10f - GameStateManagementGame.PlayerOneID.RifleFireRate, 2);
            string reloadratetext = "Reload rate: " + Math.Round(GameStateManagementGame.PlayerOneID.RifleReloadRate, 2);

            // Only the highlighted upgrade gets a preview of the form current = > next (100 XP).
            // When Back, index 4, is highlighted, no case matches and plain values are shown.
            switch (selectedEntry)
            {
                case 0:
                    int newclipcap = GameStateManagementGame.PlayerOneID.RifleClipCapacity + 1;
                    clipcaptext = clipcaptext + " = > " + newclipcap + " (" + upgrade_cost + " XP)";
                    break;
                case 1:
                    // Equal to 10 minus the stored value after purchase, so the preview matches
                    // the readout once the upgrade is bought.
                    float firerate2 = 10f - GameStateManagementGame.PlayerOneID.RifleFireRate + 0.01f;
                    fireratetext = fireratetext + " = > " + Math.Round(firerate2, 2) + " (" + upgrade_cost + " XP)";
                    break;
                case 2:
                    int newdamage = GameStateManagementGame.PlayerOneID.RifleDamage + 1;
                    damagetext = damagetext + " = > " + newdamage + " (" + upgrade_cost + " XP)";
                    break;
                case 3:
                    float reload2 = GameStateManagementGame.PlayerOneID.RifleReloadRate - 0.01f;
                    reloadratetext = reloadratetext + " = > " + Math.Round(reload2, 2) + " (" + upgrade_cost + " XP)";
                    break;
            }
            
            clipcap.Text = clipcaptext;
            firerate.Text = fireratetext;
            damage.Text = damagetext;
            reloadrate.Text = reloadratetext;

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        #endregion
    }
}
