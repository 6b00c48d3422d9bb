/*
 * Offers four paid upgrades to the submachine gun stats on the shared player profile. Each
 * selection handler checks the XP, changes one stat by a fixed step, deducts 100 XP and posts
 * feedback through TextEngine; without enough XP it posts a refusal instead. Update rebuilds four
 * read-only status lines every frame from the current stats. It appends a before-and-after preview
 * with the cost to the line of the highlighted upgrade, then hands over to the base menu update.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using System;
using System.Text;using SkyDiveGame.Text;

namespace SkyDiveGame
{
    class SubmachineUpgradeScreen : MenuScreen
    {
        /// <summary>
        /// Status lines shown through MenuText; they start empty and get their text from Update.
        /// </summary>
        MenuEntry clipcap;
        MenuEntry firerate;
        MenuEntry damage;
        MenuEntry reloadrate;
        /// <summary>
        /// One price applies to all four upgrades; a player with exactly 100 XP can still buy and
        /// ends at 0.
        /// </summary>
        int upgrade_cost = 100;
         public SubmachineUpgradeScreen(): base("H&K MP5 Upgrades")
        {
            MenuEntry back = new MenuEntry("Back");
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

            back.Selected += OnCancel;

            clipMenuEntry.Selected += SubClipSelected;
            firerateMenuEntry.Selected += SubFirerateSelected;
            damageMenuEntry.Selected += SubDamageSelected;
            reloadrateMenuEntry.Selected += SubReloadrateSelected;
            
            // Update matches selectedEntry against Submachine enum values, so the order of these
            // Add calls has to agree with those values or the preview lands on the wrong line.
            MenuEntries.Add(clipMenuEntry);
            MenuEntries.Add(firerateMenuEntry);
            MenuEntries.Add(damageMenuEntry);
            MenuEntries.Add(reloadrateMenuEntry);
            MenuEntries.Add(back);
        }

        protected void SubClipSelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.PlayerOneID.XP >= upgrade_cost)
            {
                // Capacity rises by one per purchase; the stat changes first and the XP is
                // deducted afterwards.
                GameStateManagementGame.PlayerOneID.SubmachineClipCapacity += 1;
                TextEngine.Add("Magazine capacity + " + 1, TextModuleID.ItemDescription);
                GameStateManagementGame.PlayerOneID.XP -= upgrade_cost;
                TextEngine.Add("- " + upgrade_cost + " XP", TextModuleID.Experience); 
            }
            else
                TextEngine.Add("Not Enough XP ", TextModuleID.ItemDescription);
        }

        protected void SubFirerateSelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.PlayerOneID.XP >= upgrade_cost)
            {
                // Fire rate is stored so that lower is better: each purchase subtracts 0.01, while
                // the message and the status line report it as a gain.
                GameStateManagementGame.PlayerOneID.SubmachineFireRate -= 0.01f;
                TextEngine.Add("Fire rate + " + 0.01f, TextModuleID.ItemDescription);
                GameStateManagementGame.PlayerOneID.XP -= upgrade_cost;
                TextEngine.Add("- " + upgrade_cost + " XP", TextModuleID.Experience); 
            }
            else
                TextEngine.Add("Not Enough XP ", TextModuleID.ItemDescription);

        }

        protected void SubDamageSelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.PlayerOneID.XP >= upgrade_cost)
            {
                GameStateManagementGame.PlayerOneID.SubmachineDamage += 1;
                TextEngine.Add("Damage + " + 1, TextModuleID.ItemDescription);
                GameStateManagementGame.PlayerOneID.XP -= upgrade_cost;
                TextEngine.Add("- " + upgrade_cost + " XP", TextModuleID.Experience); 
            }
            else
                TextEngine.Add("Not Enough XP ", TextModuleID.ItemDescription);

        }

        protected void SubReloadrateSelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.PlayerOneID.XP >= upgrade_cost)
            {
                // Reload rate is lowered by 0.01 and shown as stored, so the displayed number
                // falls with each purchase.
                GameStateManagementGame.PlayerOneID.SubmachineReloadRate -= 0.01f;
                TextEngine.Add("Reload rate - " + 0.01f, TextModuleID.ItemDescription);
                GameStateManagementGame.PlayerOneID.XP -= upgrade_cost;
                TextEngine.Add("- " + upgrade_cost + " XP", TextModuleID.Experience); 
            }
            else
                TextEngine.Add("Not Enough XP ", TextModuleID.ItemDescription);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            string clipcapupdate = "Clip capacity: " + GameStateManagementGame.PlayerOneID.SubmachineClipCapacity;
            string damageupdate = "Damage: " + GameStateManagementGame.PlayerOneID.SubmachineDamage;
            // Shown as 10 minus the stored value, rounded to two places; for example, stored 9.5
            // shows 0.5, and one purchase makes it 9.49, shown as 0.51.
            string firerateupdate = "Fire rate: " + Math.Round(10.0f - GameStateManagementGame.PlayerOneID.SubmachineFireRate, 2);
            string reloadrateupdate = "Reload rate: " + Math.Round(GameStateManagementGame.PlayerOneID.SubmachineReloadRate, 2);


            // Only the highlighted upgrade's line gets a preview; Back matches no case, so all
            // four lines then show plain values.
            switch (selectedEntry)
            {
                case (int)GameStateManagementGame.Submachine.CLIPCAPACITY:
                    int newClipCapacity = GameStateManagementGame.PlayerOneID.SubmachineClipCapacity + 1;
                    clipcapupdate += " = > " + newClipCapacity + " (" + upgrade_cost + " XP)";
                    break;

                case (int)GameStateManagementGame.Submachine.FIRERATE:
                    // The preview adds 0.01 to the shown value, mirroring the 0.01 the handler
                    // subtracts from the stored one.
                    float newFireRate = 10.0f - GameStateManagementGame.PlayerOneID.SubmachineFireRate + 0.01f;
                    firerateupdate += " = > " + Math.Round(newFireRate, 2) + " (" + upgrade_cost + " XP)";
                    break;

                case (int)GameStateManagementGame.Submachine.DAMAGE:
                    int newDamage = GameStateManagementGame.PlayerOneID.SubmachineDamage + 1;
                    damageupdate += " = > " + newDamage + " (" + upgrade_cost + " XP)";
                    break;

                case (int)GameStateManagementGame.Submachine.RELOADRATE:
                    float newReloadRate = GameStateManagementGame.PlayerOneID.SubmachineReloadRate - 0.01f;
                    reloadrateupdate += " = > " + Math.Round(newReloadRate, 2) + " (" + upgrade_cost + " XP)";
                    break;

            }
            // All four texts are written before base.Update runs for this frame.
            clipcap.Text = clipcapupdate;
            firerate.Text = firerateupdate;
            damage.Text = damageupdate;
            reloadrate.Text = reloadrateupdate;

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
    }
}
