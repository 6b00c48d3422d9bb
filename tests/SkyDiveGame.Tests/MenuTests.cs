/*
 * Walks the menu screens through the shared game fixture: main menu, options, mission select,
 * briefing and preplay, loadout and upgrades. Each test makes one menu the stack and picks entries
 * by their visible text with game.Choose. It then checks the new top screen, the player one
 * profile and, where saving matters, the save file. Profile and Label are shortcuts for player
 * one's profile and for the text of a menu entry held in a private field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using SkyDiveGame.Screens;
using Xunit;

namespace SkyDiveGame.Tests
{
    [Collection("Game")]
    public class MenuTests
    {
        readonly GameFixture game;

        public MenuTests(GameFixture game)
        {
            this.game = game;
        }

        static GamerID Profile { get { return GameStateManagementGame.PlayerOneID; } }

        static string Label(GameScreen screen, string field)
        {
            return GameFixture.Field<MenuEntry>(screen, field).Text;
        }

        [Fact]
        public void MainMenuOpensMissionSelectOnlyOnceTheProfileHasLoaded()
        {
            game.SignIn();
            MainMenuScreen menu = new MainMenuScreen();
            game.Reset(menu);
            try
            {
                // While the profile is marked as not loaded, Mission Select must leave the main
                // menu on top. The finally block restores the flag so that a failure cannot leave
                // later tests without a loaded profile.
                game.Screens.loaded = false;
                game.Choose(menu, "Mission Select");
                Assert.Same(menu, game.Top);
            }
            finally
            {
                game.Screens.loaded = true;
            }
            game.Choose(menu, "Mission Select");
            Assert.IsType<LevelSelectScreen>(game.Top);

            game.Choose(menu, "Options");
            Assert.IsType<OptionsMenuScreen>(game.Top);
            game.Choose(menu, "About");
            Assert.IsType<Info>(game.Top);
        }

        [Fact]
        public void OptionsCycleTheVolumeAndSaveOrCancelIt()
        {
            game.SignIn();
            // The save is deleted first, so the File.Exists check at the end proves that Save and
            // Exit wrote it.
            game.Run(() => File.Delete(game.SaveFile));
            SoundEngine.MusicVolume = 9;
            Profile.MusicVolume = 9;
            OptionsMenuScreen options = new OptionsMenuScreen();
            game.Reset(options);

            // The entry text follows the value and each choice raises it by one. So 9 goes to 10,
            // and 10 wraps round to 0.
            game.Choose(options, "Music Volume: 9");
            game.Choose(options, "Music Volume: 10");
            Assert.Equal(0, SoundEngine.MusicVolume);
            game.Choose(options, "Cancel Changes");
            Assert.True(options.IsExiting);
            // Cancel closes the screen, and the profile keeps its 9.
            Assert.Equal(9, Profile.MusicVolume);

            options = new OptionsMenuScreen();
            game.Reset(options);
            // The new screen's entry reads 0 even though the profile holds 9. One choice makes it
            // 1, and Save and Exit writes that 1 to the profile.
            game.Choose(options, "Music Volume: 0");
            game.Choose(options, "Save and Exit");
            Assert.True(options.IsExiting);
            Assert.Equal(1, Profile.MusicVolume);
            game.Step(16, 3);
            Assert.True(File.Exists(game.SaveFile));
        }

        [Fact]
        public void MissionSelectOpensEachBriefingAndTheStories()
        {
            // Each select entry maps to the briefing lines it must show. Credits maps to the tenth
            // mission's briefing.
            Dictionary<string, string[]> briefings = new Dictionary<string, string[]>
            {
                { "Mission 01", Mission01Briefing.BriefingStrings }, { "Mission 02", Mission02Briefing.BriefingStrings },
                { "Mission 03", Mission03Briefing.BriefingStrings }, { "Mission 04", Mission04Briefing.BriefingStrings },
                { "Mission 05", Mission05Briefing.BriefingStrings }, { "Mission 06", Mission06Briefing.BriefingStrings },
                { "Mission 07", Mission07Briefing.BriefingStrings }, { "Mission 08", Mission08Briefing.BriefingStrings },
                { "Mission 09", Mission09Briefing.BriefingStrings }, { "Credits", Mission10Briefing.BriefingStrings },
            };
            LevelSelectScreen select = new LevelSelectScreen();
            game.Reset(select);
            try
            {
                // Trial mode is on here and is switched back on in finally. Choosing Story 02 only
                // shows a full-version notice and stays on the select screen.
                game.Choose(select, "Story 02");
                Assert.Same(select, game.Top);
                Assert.Contains("This stunning cinematic available with full version.", GameFixture.Lines(Text.TextModuleID.ActorOne));

                Guide.SimulateTrialMode = false;
                foreach (KeyValuePair<string, string[]> briefing in briefings)
                {
                    game.Choose(select, briefing.Key);
                    GameScreen top = game.Top;
                    Assert.IsType<BriefingScreen>(top);
                    // The briefing's menu lines must equal its strings, in order.
                    Assert.Equal(briefing.Value, GameFixture.Field<List<MenuEntry>>(top, "menuText").Select(line => line.Text));
                    if (briefing.Key == "Mission 01")
                        Assert.Equal(BriefingColors.MessageColor(BriefingMessages.TipSubText), GameFixture.Field<List<MenuEntry>>(top, "menuText").Last().DefaultColor);
                    // The briefing is removed so that the select screen is on top for the next
                    // entry.
                    game.Run(() => game.Screens.RemoveScreen(top));
                }
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }

            // Back in trial mode, Story 01 still plays and ends up as the only screen on the
            // stack.
            game.Choose(select, "Story 01");
            game.FramesUntil(() => game.Screens.GetScreens().Last() is Story01);
            Assert.Single(game.Run(() => game.Screens.GetScreens()));
        }

        [Fact]
        public void BriefingLeadsToPreplayWhoseStartLoadsTheMission()
        {
            BriefingScreen briefing = new BriefingScreen("02");
            game.Reset(briefing);
            game.Choose(briefing, "Continue");
            GameScreen preplay = game.Top;
            Assert.IsType<PreplayScreen>(preplay);

            // Choose is given the preplay screen directly, so each entry is picked from it even
            // while a child screen covers it.
            game.Choose(preplay, "Loadout");
            Assert.IsType<LoadoutScreen>(game.Top);
            game.Choose(preplay, "Upgrades");
            Assert.IsType<UpgradeScreen>(game.Top);

            game.SignIn();
            Profile.CurrentMission = 1;
            // Starting with CurrentMission at 1 loads Mission02 and sets CurrentMission to 2, the
            // number passed to the briefing.
            game.Choose(preplay, "Start");
            game.FramesUntil(() => game.Screens.GetScreens().Last() is Mission02);
            Assert.Equal(2, Profile.CurrentMission);
        }

        [Fact]
        public void LoadoutSetsTheWeaponAndItemSlotsAndShowsThem()
        {
            Profile.GunSlot = 2;
            // A slot of -1 shows as "Empty", as the item labels checked below show.
            Profile.SlotOne = -1;
            Profile.SlotTwo = 0;
            Profile.SlotThree = 2;
            LoadoutScreen loadout = new LoadoutScreen();
            // The weapon label is already set by the constructor, before the screen is on the
            // stack.
            Assert.Equal("H&K MP5", Label(loadout, "weapons"));
            game.Reset(loadout);
            game.Step(16);

            game.Choose(loadout, "H&K MP5");
            GameScreen weapons = game.Top;
            Assert.IsType<WeaponSelectScreen>(weapons);
            game.Step(16);
            game.Choose(weapons, "Barrett M95");
            Assert.Equal(1, Profile.GunSlot);
            // The steps let the weapon screen finish closing, so the loadout is back on top with
            // the new weapon's name.
            game.Step(100, 6);
            Assert.Same(loadout, game.Top);
            Assert.Equal("Barrett M95", Label(loadout, "weapons"));

            // The first item slot goes from Empty to Force Field and the second from Health Pack
            // to Empty. That leaves slot values 3 and -1.
            foreach (string[] choice in new[] { new[] { "Empty", "Force Field" }, new[] { "Health Pack", "Empty" } })
            {
                game.Choose(loadout, choice[0]);
                game.Step(16);
                game.Choose(game.Top, choice[1]);
                game.Step(100, 6);
            }

            Assert.Equal(new[] { 3, -1 }, new[] { Profile.SlotOne, Profile.SlotTwo });
            Assert.Equal(new[] { "Force Field", "Empty" }, new[] { Label(loadout, "item1"), Label(loadout, "item2") });
        }

        [Fact]
        public void EachUpgradeCostsAHundredXpAndRaisesItsStat()
        {
            // Fire rate and reload rate are negated, so an upgrade that lowers the stored value
            // still counts as a rise.
            var upgrades = new (string weapon, Type screen, string entry, Func<float> stat)[]
            {
                ("Glock 17", typeof(PistolUpgradeScreen), "Magazine capacity", () => Profile.PistolClipCapacity),
                ("Glock 17", typeof(PistolUpgradeScreen), "Fire rate", () => -Profile.PistolFireRate),
                ("Glock 17", typeof(PistolUpgradeScreen), "Damage", () => Profile.PistolDamage),
                ("Glock 17", typeof(PistolUpgradeScreen), "Reload rate", () => -Profile.PistolReloadRate),
                ("Barret M95", typeof(RifleUpgradeScreen), "Magazine capacity", () => Profile.RifleClipCapacity),
                ("Barret M95", typeof(RifleUpgradeScreen), "Fire rate", () => -Profile.RifleFireRate),
                ("Barret M95", typeof(RifleUpgradeScreen), "Damage", () => Profile.RifleDamage),
                ("Barret M95", typeof(RifleUpgradeScreen), "Reload rate", () => -Profile.RifleReloadRate),
                ("H&K MP5", typeof(SubmachineUpgradeScreen), "Magazine capacity", () => Profile.SubmachineClipCapacity),
                ("H&K MP5", typeof(SubmachineUpgradeScreen), "Fire rate", () => -Profile.SubmachineFireRate),
                ("H&K MP5", typeof(SubmachineUpgradeScreen), "Damage", () => Profile.SubmachineDamage),
                ("H&K MP5", typeof(SubmachineUpgradeScreen), "Reload rate", () => -Profile.SubmachineReloadRate),
                ("Items", typeof(ItemsUpgradeScreen), "Health pack", () => Profile.HealthPack),
                ("Items", typeof(ItemsUpgradeScreen), "Health boost", () => Profile.HealthBoost),
                ("Items", typeof(ItemsUpgradeScreen), "Health boost time", () => Profile.HealthBoostTTL),
                ("Items", typeof(ItemsUpgradeScreen), "Force field time", () => Profile.ForcefieldTTL),
            };
            foreach (var upgrade in upgrades)
            {
                UpgradeScreen menu = new UpgradeScreen();
                game.Reset(menu);
                game.Choose(menu, upgrade.weapon);
                GameScreen screen = game.Top;
                Assert.IsType(upgrade.screen, screen);

                // 150 XP buys one 100 XP upgrade and leaves 50, too little for a second one.
                Profile.XP = 150;
                float before = upgrade.stat();
                game.Choose(screen, upgrade.entry);
                Assert.Equal(50, Profile.XP);
                Assert.True(upgrade.stat() > before, upgrade.entry);

                before = upgrade.stat();
                // The second attempt must leave XP and the stat unchanged and put the "Not Enough
                // XP " notice in the item description.
                game.Choose(screen, upgrade.entry);
                Assert.Equal(50, Profile.XP);
                Assert.Equal(before, upgrade.stat());
                Assert.Contains("Not Enough XP ", GameFixture.Lines(Text.TextModuleID.ItemDescription));
            }
        }
    }
}
