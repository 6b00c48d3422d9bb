/*
 * Exercises profile persistence, the deferred save request and trial-mode gating against the
 * shared game fixture. The first test round-trips a GamerID through storage. It then points the
 * storage root at an empty folder to check the defaults and recovery from a truncated save. The
 * second test queues a save while there is no controlling player or device, steps frames, and
 * checks that the file appears only after a player is set. The third drives the level select
 * screen with trial simulation on and off.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace SkyDiveGame.Tests
{
    /// <summary>
    /// Sharing the Game collection means xUnit runs these tests one at a time against a single
    /// fixture, so each test must put static game state and the trial flag back as it found them.
    /// </summary>
    [Collection("Game")]
    public class XboxServicesTests
    {
        readonly GameFixture game;

        public XboxServicesTests(GameFixture game)
        {
            this.game = game;
        }

        static StorageDevice Device()
        {
            // Calls the selector's begin and end halves back to back with no callback, so the end
            // call waits for the chosen device.
            return StorageDevice.EndShowSelector(StorageDevice.BeginShowSelector(PlayerIndex.One, null, null));
        }

        [Fact]
        public void SavedProfileLoadsBackAndAMissingOneKeepsTheDefaults()
        {
            GamerID saved = new GamerID();
            saved.XP = 1250;
            saved.MusicVolume = 2;
            saved.GunSlot = 1;
            saved.SlotOne = 3;
            saved.SlotTwo = 0;
            saved.SlotThree = 2;
            saved.RifleDamage = 95;
            saved.Save(Device());

            GamerID loaded = new GamerID();
            loaded.StorageDevice = Device();
            loaded.Load();

            Assert.True(loaded.LoadingComplete);
            // The fields are compared as arrays, so one failure shows every field that differs.
            Assert.Equal(new[] { 1250, 2, 1, 3, 0, 2, 95 },
                new[] { loaded.XP, loaded.MusicVolume, loaded.GunSlot, loaded.SlotOne, loaded.SlotTwo, loaded.SlotThree, loaded.RifleDamage });

            string root = System.Environment.GetEnvironmentVariable("SKYDIVEGAME_STORAGE_ROOT");
            try
            {
                // Devices picked while the variable names the empty subfolder read and write
                // there, so this profile finds no save file.
                System.Environment.SetEnvironmentVariable("SKYDIVEGAME_STORAGE_ROOT", Path.Combine(root, "empty"));
                GamerID fresh = new GamerID();
                fresh.StorageDevice = Device();
                fresh.Load();

                Assert.True(fresh.LoadingComplete);
                // These are the values the test expects a profile to hold when nothing was loaded.
                Assert.Equal(new[] { 0, 7, 0, -1, 90 }, new[] { fresh.XP, fresh.MusicVolume, fresh.GunSlot, fresh.SlotOne, fresh.RifleDamage });

                // A save cut short reads as none, and the next save replaces it.
                File.WriteAllText(Path.Combine(root, "empty", "Project Windstorm", "savegame.sav"), "<SaveGameData><xp>12");
                fresh.Load();
                Assert.True(fresh.LoadingComplete);
                Assert.Equal(0, fresh.XP);
                // The device is chosen while the empty root is still set, so the save replaces the
                // truncated file in that folder.
                saved.Save(Device());
                fresh.Load();
                Assert.Equal(1250, fresh.XP);
            }
            finally
            {
                // Restores the root for later tests in the collection.
                System.Environment.SetEnvironmentVariable("SKYDIVEGAME_STORAGE_ROOT", root);
            }
        }

        [Fact]
        public void QueuedSaveIsWrittenOnceADeviceHasBeenChosen()
        {
            game.SignIn();
            game.Run(() =>
            {
                File.Delete(game.SaveFile);
                // As before the start screen: no controlling player and no device yet.
                GameStateManagementGame.ControllingPlayerIndex = null;
                // Clears the game's private device field through reflection, so the queued save
                // has no device to write with.
                GameFixture.SetField(game.Game, "storageDevice", null);
                GameStateManagementGame.PlayerOneID.XP = 4321;
                GameStateManagementGame.StorageRequest = StorageRequestState.SaveRequested;
            });
            game.Step(16, 5);
            // With no player to choose a device for, the request stays queued and no file appears.
            Assert.False(File.Exists(game.SaveFile));

            game.Run(() => GameStateManagementGame.ControllingPlayerIndex = PlayerIndex.One);
            game.Step(16, 5);

            Assert.True(File.Exists(game.SaveFile));
            GamerID loaded = new GamerID();
            loaded.Load(Device());
            Assert.Equal(4321, loaded.XP);
        }

        [Fact]
        public void TrialLocksMissionFourUntilTheGameIsBought()
        {
            LevelSelectScreen select = new LevelSelectScreen();
            game.Reset(select);
            try
            {
                Assert.True(GameStateManagementGame.IsTrialMode());
                game.Choose(select, "Mission 04");
                // A locked mission leaves the select screen on top instead of opening a briefing.
                Assert.Same(select, game.Top);
                Assert.Contains("Available with full version.", GameFixture.Lines(Text.TextModuleID.ActorOne));

                game.Choose(select, "Mission 01");
                Assert.IsType<BriefingScreen>(game.Top);

                // Resets to the select screen again, since choosing Mission 01 pushed a briefing
                // on top.
                game.Reset(select);
                Guide.SimulateTrialMode = false;
                game.Choose(select, "Mission 04");
                Assert.Equal("Mission 04 Briefing", GameFixture.Field<string>(game.Top, "menuTitle"));
            }
            finally
            {
                // Turns trial simulation back on, because this test's first assertion expects
                // trial mode as the starting state.
                Guide.SimulateTrialMode = true;
            }
        }
    }
}
