/*
 * A menu for spending the shared player profile's XP on pistol stats. Four upgrade entries plus
 * Back go into MenuEntries, and four text lines with empty text go into MenuText. Every Update
 * rewrites those lines from GameStateManagementGame.PlayerOneID and appends a preview of the
 * selected stat's next value and its cost. Each handler checks XP against one flat cost, changes a
 * single stat by a fixed step, deducts the cost and posts messages to the text engine. The changes
 * stay in the in-memory profile; this screen never calls Save.
 */
using System;
using Microsoft.Xna.Framework;

namespace SkyDiveGame
{
    /// <summary>
    /// The pistol upgrade menu screen
    /// </summary>
    class PistolUpgradeScreen : MenuScreen
    {
        /// <summary>
        /// These fields are the non-selectable text lines showing current stats.
        /// </summary>
        private MenuEntry clipcap;
        private MenuEntry firerate;
        private MenuEntry damage;
        private MenuEntry reloadrate;

        /// <summary>
        /// One price for all four upgrades, both charged in the handlers and shown in the Update
        /// previews.
        /// </summary>
        private int upgrade_cost = 100;

        /// <summary>
        /// Initilize the pistol upgrade screen
        /// </summary>
        public PistolUpgradeScreen()
            : base("Glock 17 Upgrades")
        {
            MenuEntry back = new MenuEntry("Back");
            MenuEntry clipMenuEntry = new MenuEntry("Magazine capacity");
            MenuEntry firerateMenuEntry = new MenuEntry("Fire rate");
            MenuEntry damageMenuEntry = new MenuEntry("Damage");
            MenuEntry reloadrateMenuEntry = new MenuEntry("Reload rate");

            // Created with empty text; Update fills all four before base.Update on every frame.
            clipcap = new MenuEntry("");
            firerate = new MenuEntry("");
            damage = new MenuEntry("");
            reloadrate = new MenuEntry("");

            // The order added here sets their top-to-bottom order in the text column below the
            // entries.
            MenuText.Add(clipcap);
            MenuText.Add(firerate);
            MenuText.Add(damage);
            MenuText.Add(reloadrate);

            // Back reuses the base OnCancel, which plays the exit sound, clears the text engine
            // and exits the screen.
            back.Selected += OnCancel;

            // Hook up the change functionality for the pistol upgrades

            clipMenuEntry.Selected += PistolClipSelected;
            firerateMenuEntry.Selected += PistolFirerateSelected;
            damageMenuEntry.Selected += PistolDamageSelected;
            reloadrateMenuEntry.Selected += PistolReloadrateSelected;

            // The add order fixes the SelectedEntry indices: 0 clip, 1 fire rate, 2 damage, 3
            // reload, 4 Back. The switch in Update depends on them.
            MenuEntries.Add(clipMenuEntry);
            MenuEntries.Add(firerateMenuEntry);
            MenuEntries.Add(damageMenuEntry);
            MenuEntries.Add(reloadrateMenuEntry);
            MenuEntries.Add(back);
        }

        protected void PistolClipSelected(object sender, PlayerIndexEventArgs e)
        {
            // The test is >=, so exactly 100 XP buys one upgrade and leaves 0. With 99 XP only the
            // "Not Enough XP" message appears and nothing changes.
            if (GameStateManagementGame.PlayerOneID.XP >= upgrade_cost)
            {
                GameStateManagementGame.PlayerOneID.PistolClipCapacity++;
                Text.TextEngine.Add("Magazine capacity + " + 1, Text.TextModuleID.ItemDescription);
                GameStateManagementGame.PlayerOneID.XP -= upgrade_cost;
                Text.TextEngine.Add("- " + upgrade_cost + " XP", Text.TextModuleID.Experience);
            }
            else
                Text.TextEngine.Add("Not Enough XP ", Text.TextModuleID.ItemDescription);
        }
        protected void PistolFirerateSelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.PlayerOneID.XP >= upgrade_cost)
            {
                // The stored fire rate goes down by 0.01 per purchase, for example 0.25 to 0.24.
                GameStateManagementGame.PlayerOneID.PistolFireRate -= 0.01f;
                Text.TextEngine.Add("Fire rate + " + 0.01f, Text.TextModuleID.ItemDescription);
                GameStateManagementGame.PlayerOneID.XP -= upgrade_cost;
                Text.TextEngine.Add("- " + upgrade_cost + " XP", Text.TextModuleID.Experience);
            }
            else
                Text.TextEngine.Add("Not Enough XP ", Text.TextModuleID.ItemDescription);
        }
        protected void PistolDamageSelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.PlayerOneID.XP >= upgrade_cost)
            {
                GameStateManagementGame.PlayerOneID.PistolDamage += 1;
                Text.TextEngine.Add("Damage + " + 1, Text.TextModuleID.ItemDescription);
                GameStateManagementGame.PlayerOneID.XP -= upgrade_cost;
                Text.TextEngine.Add("- " + upgrade_cost + " XP", Text.TextModuleID.Experience);
            }
            else
                Text.TextEngine.Add("Not Enough XP ", Text.TextModuleID.ItemDescription);
        }
        protected void PistolReloadrateSelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.PlayerOneID.XP >= upgrade_cost)
            {
                // Reload rate also drops by 0.01 per purchase, for example 0.6 to 0.59, and the
                // message shows it with a minus sign.
                GameStateManagementGame.PlayerOneID.PistolReloadRate -= 0.01f;
                Text.TextEngine.Add("Reload rate - " + 0.01f, Text.TextModuleID.ItemDescription);
                GameStateManagementGame.PlayerOneID.XP -= upgrade_cost;
                Text.TextEngine.Add("- " + upgrade_cost + " XP", Text.TextModuleID.Experience);
            }
            else
                Text.TextEngine.Add("Not Enough XP ", Text.TextModuleID.ItemDescription);
        }

        /// <summary>
        /// Updates the overlying PistolUpgradeScreen by adding functionality and information display.
        /// </summary>
        /// <param name="gameTime">The time the overarching game has been running.</param>
        /// <param name="otherScreenHasFocus">The boolean taken from the overall input screen manager that calculates whether any screen takes focus from this screen.</param>
        /// <param name="coveredByOtherScreen">The boolean that states whether a menu overrides the previous.</param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The lines are rebuilt from the profile every frame, so a purchase shows on the next
            // update.
            string newclipcap = "Clip capacity: " + GameStateManagementGame.PlayerOneID.PistolClipCapacity;
            string newdamage = "Damage: " + GameStateManagementGame.PlayerOneID.PistolDamage;
            // Shown as 10 minus the stored value, rounded to two places. The default 0.25 displays
            // as 9.75, so lowering the stored value raises the number shown.
            string newfirerate = "Fire rate: " + Math.Round(10 - GameStateManagementGame.PlayerOneID.PistolFireRate, 2);
            string newreloadrate = "Reload rate: " + Math.Round(GameStateManagementGame.PlayerOneID.PistolReloadRate, 2);
            int newClipCapacity;
            float newRate;
            int newDamage;

            // Only the selected stat's line gets the arrow and cost. With Back selected (index 4)
            // no case matches, and all four lines show plain values.
            switch (selectedEntry)
            {
                case (0): // clip capacity
                    newClipCapacity = GameStateManagementGame.PlayerOneID.PistolClipCapacity + 1;
                    newclipcap += " = > " + newClipCapacity + " (" + upgrade_cost + " XP)";
                    break;
                case (1):// fire rate
                    // The preview adds 0.01 to the displayed figure, matching the 0.01 subtraction
                    // in PistolFirerateSelected, so 9.75 previews as 9.76.
                    newRate = 10 - GameStateManagementGame.PlayerOneID.PistolFireRate + 0.01f;
                    newfirerate += " = > " + Math.Round(newRate, 2) + " (" + upgrade_cost + " XP)";
                    break;
                case (2): // damage
                    newDamage = GameStateManagementGame.PlayerOneID.PistolDamage + 1;
                    newdamage += " = > " + newDamage + " (" + upgrade_cost + " XP)";
                    break;
                case (3): // reload rate
                    newRate = GameStateManagementGame.PlayerOneID.PistolReloadRate - 0.01f;
                    newreloadrate += " = > " + Math.Round(newRate, 2) + " (" + upgrade_cost + " XP)";
                    break;
            }

            clipcap.Text = newclipcap;
            firerate.Text = newfirerate;
            damage.Text = newdamage;
            reloadrate.Text = newreloadrate;
            // base.Update runs after the text is set, so it updates every entry, including the
            // four lines just rewritten.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

    }
}
