/*
 * A menu screen where the player spends XP on one-step upgrades to four item stats kept on
 * GameStateManagementGame.PlayerOneID. Each selectable entry's handler checks XP against one flat
 * cost, then raises its stat by 1, deducts the cost and posts two messages through TextEngine, or
 * posts a not-enough message instead. Update rebuilds four non-selectable text lines from the
 * player's current stats every frame and appends a cost preview to the line that matches the
 * highlighted entry. That pairing relies on the selectable entries and the text lines being added
 * in the same order.
 */
namespace SkyDiveGame
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;
    using Microsoft.Xna.Framework.Storage;    

    class ItemsUpgradeScreen : MenuScreen
    {

        /// <summary>
        /// Display-only lines that show the current stat values; they go into MenuText rather than
        /// MenuEntries, and their text is rewritten by every Update.
        /// </summary>
        MenuEntry health, boosthp, boostttl, forcettl;

        /// <summary>
        /// Flat XP price used by all four handlers and by the Update preview; every purchase adds
        /// exactly 1 to its stat whatever this is set to.
        /// </summary>
        int upgrade_cost = 100;

        public ItemsUpgradeScreen()
            : base("Items Upgrade")
        {
            // Create our menu entries.
            MenuEntry back = new MenuEntry("Back");
            MenuEntry healthpack = new MenuEntry("Health pack");
            MenuEntry healthboostHp = new MenuEntry("Health boost");
            MenuEntry healthboostTTL = new MenuEntry("Health boost time");
            MenuEntry forcefieldTTL = new MenuEntry("Force field time");

            // Created with empty text; Update fills them before the base update runs.
            health = new MenuEntry("");
            boosthp = new MenuEntry("");
            boostttl = new MenuEntry("");
            forcettl = new MenuEntry("");

            // Hook up menu event handlers.
            back.Selected += OnCancel;
            healthpack.Selected += HealthPackSelected;
            healthboostHp.Selected += HealthBoostHpSelected;
            healthboostTTL.Selected += HealthBoostTTLSelected;
            forcefieldTTL.Selected += ForceShieldSelected;

            MenuText.Add(health);
            MenuText.Add(boosthp);
            MenuText.Add(boostttl);
            MenuText.Add(forcettl);
            
            // Adding order fixes selectedEntry indices 0 to 3, which Update's switch maps to the
            // four text lines; back goes in last at index 4, so it falls to the default case and
            // shows no preview.
            MenuEntries.Add(healthpack);
            MenuEntries.Add(healthboostHp);
            MenuEntries.Add(healthboostTTL);
            MenuEntries.Add(forcefieldTTL);

            // Add entries to the menu.
            MenuEntries.Add(back);
        }

        protected void HealthPackSelected(object sender, PlayerIndexEventArgs e)
        {
            // Equal XP is enough: with exactly 100 XP the purchase succeeds and leaves 0, and with
            // 99 it fails and nothing changes.
            if( GameStateManagementGame.PlayerOneID.XP >= upgrade_cost)
            {
                GameStateManagementGame.PlayerOneID.HealthPack += 1;

                SkyDiveGame.Text.TextEngine.Add("Health pack + " + 1 + " hp", SkyDiveGame.Text.TextModuleID.ItemDescription);

                // The stat rise and the deduction happen in the same branch, so XP never drops
                // below zero through this handler.
                GameStateManagementGame.PlayerOneID.XP -= upgrade_cost;

                SkyDiveGame.Text.TextEngine.Add("- " + upgrade_cost + " XP", SkyDiveGame.Text.TextModuleID.Experience);
            }
            else
                SkyDiveGame.Text.TextEngine.Add("Not Enough XP ", SkyDiveGame.Text.TextModuleID.ItemDescription);
        }

        protected void HealthBoostHpSelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.PlayerOneID.XP >= upgrade_cost)
            {
                GameStateManagementGame.PlayerOneID.HealthBoost += 1;

                SkyDiveGame.Text.TextEngine.Add("Health boost + " + 1 + " hp", SkyDiveGame.Text.TextModuleID.ItemDescription);

                GameStateManagementGame.PlayerOneID.XP -= upgrade_cost;

                SkyDiveGame.Text.TextEngine.Add("- " + upgrade_cost + " XP", SkyDiveGame.Text.TextModuleID.Experience);
            }
            else
                SkyDiveGame.Text.TextEngine.Add("Not Enough XP ", SkyDiveGame.Text.TextModuleID.ItemDescription);
        }

        /// <summary>
        /// Buys one more unit of HealthBoostTTL; the message shown says "Health boost + 1 s" rather
        /// than naming the time stat.
        /// </summary>
        protected void HealthBoostTTLSelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.PlayerOneID.XP >= upgrade_cost)
            {
                GameStateManagementGame.PlayerOneID.HealthBoostTTL += 1;

                SkyDiveGame.Text.TextEngine.Add("Health boost + " + 1 + " s", SkyDiveGame.Text.TextModuleID.ItemDescription);

                GameStateManagementGame.PlayerOneID.XP -= upgrade_cost;

                SkyDiveGame.Text.TextEngine.Add("- " + upgrade_cost + " XP", SkyDiveGame.Text.TextModuleID.Experience);
            }
            else
                SkyDiveGame.Text.TextEngine.Add("Not Enough XP ", SkyDiveGame.Text.TextModuleID.ItemDescription);
        }

        /// <summary>
        /// Buys one more unit of ForcefieldTTL, the stat behind the "Force field time" line.
        /// </summary>
        protected void ForceShieldSelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.PlayerOneID.XP >= upgrade_cost)
            {
                GameStateManagementGame.PlayerOneID.ForcefieldTTL += 1;

                SkyDiveGame.Text.TextEngine.Add("Force field + " + 1 + " s", SkyDiveGame.Text.TextModuleID.ItemDescription);

                GameStateManagementGame.PlayerOneID.XP -= upgrade_cost;

                SkyDiveGame.Text.TextEngine.Add("- " + upgrade_cost + " XP", SkyDiveGame.Text.TextModuleID.Experience);
            }
            else
                SkyDiveGame.Text.TextEngine.Add("Not Enough XP ", SkyDiveGame.Text.TextModuleID.ItemDescription);
        }

        /// <summary>
        /// Recomputes all four stat lines each frame, so purchases show up on the next frame
        /// without any handler touching the text directly.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            string healthPackText, boostHpText, boostTimeText, forceFieldText;

            healthPackText = "Health pack: " + GameStateManagementGame.PlayerOneID.HealthPack + " hp";
            boostHpText = "Health boost: " + GameStateManagementGame.PlayerOneID.HealthBoost + " hp";
            boostTimeText = "Health boost time: " + GameStateManagementGame.PlayerOneID.HealthBoostTTL + "s";
            forceFieldText = "Force field time: " + GameStateManagementGame.PlayerOneID.ForcefieldTTL + "s";

            // Example: with the "Health boost" entry highlighted (index 1) and HealthBoost at 3,
            // the second line reads "Health boost: 3 hp + 1 (100 XP)".
            switch (selectedEntry)
            {
                case 0: { healthPackText = healthPackText + " + " + 1 + " (" + upgrade_cost + " XP)";     break; }
                case 1: { boostHpText = boostHpText + " + " + 1 + " (" + upgrade_cost + " XP)";   break; }
                case 2: { boostTimeText = boostTimeText + " + " + 1 + " (" + upgrade_cost + " XP)";     break; }
                case 3: { forceFieldText = forceFieldText + " + " + 1 + " (" + upgrade_cost + " XP)";       break; }
                default: break;
            }

            health.Text = healthPackText;
            boosthp.Text = boostHpText;
            boostttl.Text = boostTimeText;
            forcettl.Text = forceFieldText;

            // Base update.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
    }
}
