/*
 * Drives missions, combat objects and in-game menus through the shared game fixture, checking XP,
 * save files, the screen stack and private fields that are read or set by reflection. Tests read
 * and change game state inside game.Run callbacks and move time forward with game.Step. Start
 * signs player one in, makes the given mission the whole stack, runs one short step and deletes
 * the save file. Later File.Exists checks therefore only see a save that the test itself caused.
 * Shows, StepUntil and AssertConfirmedLoad wrap repeated stack and timing checks, and Sheet and
 * Trooper build sprites and paratroopers from live content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace SkyDiveGame.Tests
{
    /// <summary>
    /// Joins the "Game" xUnit collection, whose fixture instance is handed to the constructor and
    /// shared with the other test classes in that collection.
    /// </summary>
    [Collection("Game")]
    public class GameplayTests
    {
        readonly GameFixture game;

        public GameplayTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Looks at every screen on the manager's stack, not only the top one, so a screen still
        /// counts while another screen covers it.
        /// </summary>
        bool Shows<T>()
        {
            return game.Run(() => game.Screens.GetScreens().Any(screen => screen is T));
        }

        /// <summary>
        /// Starts the mission as the loading screen does, with player one signed in.
        /// </summary>
        T Start<T>(T mission) where T : GameplayScreen
        {
            game.SignIn();
            game.Reset(mission);
            // One short step lets the new mission begin updating before tests read its fields.
            game.Step(16);
            // Removing any leftover save means a later File.Exists assertion proves that this
            // test's mission wrote the file.
            game.Run(() => File.Delete(game.SaveFile));
            return mission;
        }

        /// <summary>
        /// Steps one second at a time until the condition holds.
        /// </summary>
        void StepUntil(Func<bool> condition, int maxSeconds = 120)
        {
            // The condition is checked before each step, so nothing is stepped if it already
            // holds. After maxSeconds steps the loop gives up and the assertion below fails the
            // test instead of waiting forever.
            for (int i = 0; i < maxSeconds && !game.Run(condition); i++)
                game.Step(999);
            Assert.True(game.Run(condition));
        }

        [Fact]
        public void CompletedMissionEndsAfterItsTenSecondCountdown()
        {
            Mission01 mission = Start(new Mission01());
            Assert.False(MediaPlayer.IsRepeating);
            // The XP is captured before completion, so the reward can be checked as an exact
            // difference.
            Player player = GameFixture.Field<Player>(mission, "player");
            int xp = GameStateManagementGame.PlayerOneID.XP;
            game.Run(() =>
            {
                // These settings force the completion conditions: no objectives are required, the
                // player is marked as spawned and the player is placed at the origin.
                GameFixture.SetField(mission, "objectivesRequiredForComplete", 0);
                GameFixture.SetField(mission, "playerSpawned", true);
                player.Position = Vector2.Zero;
            });

            // Ten 999 ms steps add up to 9.99 s, just under the ten-second countdown, so there is
            // neither a loading screen nor a reward yet.
            game.Step(999, 10);
            Assert.False(Shows<LoadingScreen>());
            Assert.Equal(xp, GameStateManagementGame.PlayerOneID.XP);

            // The eleventh step takes the total past ten seconds. The loading screen appears and
            // exactly 100 XP is awarded.
            game.Step(999);
            Assert.True(Shows<LoadingScreen>());
            Assert.Equal(xp + 100, GameStateManagementGame.PlayerOneID.XP);

            game.Step(100, 10);
            // Once loading finishes with the main menu on top, the save file must exist, so
            // mission completion wrote a save.
            game.FramesUntil(() => game.Screens.GetScreens().Last() is MainMenuScreen);
            Assert.True(File.Exists(game.SaveFile));
        }

        [Fact]
        public void FailedObjectiveOrZeroHealthOpensTheFailedMenuAfterFiveSeconds()
        {
            // Both failure routes are run on fresh missions. The first pass fails the objective
            // and the second sets health to zero.
            foreach (bool byHealth in new[] { false, true })
            {
                Mission05 mission = Start(new Mission05());
                List<Objective> objectives = GameFixture.Field<List<Objective>>(mission, "objectives");
                // Mission05 adds its first objective only after some play, so the test waits for
                // that objective before failing it.
                StepUntil(() => objectives.Count == 1);
                if (byHealth)
                    game.Run(() => GameFixture.Field<Player>(mission, "player").BaseHealth = 0);
                else
                    StepUntil(() => objectives[0].IsFailed());

                // Five 999 ms steps are 4.995 s, just short of five seconds, so the failed menu
                // must not be up yet. The sixth step crosses the limit.
                game.Step(999, 5);
                Assert.False(Shows<FailedMenuScreen>());
                game.Step(999);
                Assert.True(Shows<FailedMenuScreen>());
                game.Step(16, 3);
                Assert.True(File.Exists(game.SaveFile));
            }
        }

        [Fact]
        public void Mission05RewardsLandingWithinFortySeconds()
        {
            Mission05 mission = Start(new Mission05());
            // The test waits until dropping has started and TotalTime is past 39000. That puts the
            // mission near the forty-second limit named in the test.
            StepUntil(() => GameFixture.Field<bool>(mission, "startDropping") && GameplayScreen.TotalTime > 39000);
            int xp = GameStateManagementGame.PlayerOneID.XP;
            // Putting the player at the origin stands for the landing.
            game.Run(() => GameFixture.Field<Player>(mission, "player").Position = new Vector2(0, 0));

            game.Step(999, 2);

            // The bonus is checked as exactly 1000 XP above the value read after the wait.
            Assert.Equal(xp + 1000, GameStateManagementGame.PlayerOneID.XP);
        }

        [Fact]
        public void Mission07BlueObjectiveIsCompletedByKillingBlue()
        {
            Mission07 mission = Start(new Mission07());
            // objectiveBlue stays null until the mission creates it, so the test waits for it
            // first.
            StepUntil(() => GameFixture.Field<Objective>(mission, "objectiveBlue") != null);
            Objective blue = GameFixture.Field<Objective>(mission, "objectiveBlue");
            Environment env = GameFixture.Field<Environment>(mission, "env");
            // The environment is walked by index from 0 to Count - 1. Single fails the test unless
            // exactly one blue paratrooper exists.
            Paratrooper blueTrooper = game.Run(() => Enumerable.Range(0, env.Count()).Select(env.Element)
                .OfType<Paratrooper>().Single(trooper => trooper.Color == Color.Blue));

            game.Run(() => blueTrooper.BaseHealth = 0);
            game.Step(999);
            Assert.True(blue.IsComplete());

            // The second radio line follows two seconds after the first.
            game.Step(999);
            Assert.Contains("*radio* Think like a man of action", GameFixture.Lines(Text.TextModuleID.ActorOne));
            // At this point only the first line has been shown, and its continuation must not have
            // appeared.
            Assert.DoesNotContain("act like a man of thought.", GameFixture.Lines(Text.TextModuleID.ActorOne));
            game.Step(999, 2);
            Assert.Contains("act like a man of thought.", GameFixture.Lines(Text.TextModuleID.ActorOne));
        }

        [Fact]
        public void Mission10EnemyPlaneFliesFasterThanThePlayersPlane()
        {
            Mission10 mission = Start(new Mission10());

            Plane plane = GameFixture.Field<Plane>(mission, "plane");
            Plane enemy = GameFixture.Field<Plane>(mission, "enemyPlane");
            // Thrust and top speed of both planes are pinned. The enemy's 0.05 and 6.4 exceed the
            // player's 0.04 and 6.2.
            Assert.Equal(new[] { 0.04f, 6.2f, 0.05f, 6.4f }, new[] { plane.Thrust, plane.MaxSpeed, enemy.Thrust, enemy.MaxSpeed });
        }

        [Fact]
        public void LargeExplosionDealsItsDamageWithinItsRadius()
        {
            game.Run(() =>
            {
                Texture2D sheet = Sheet();
                // The constructed engine is thrown away. Add and GetExplosionDamage are static, so
                // the test relies on the state that they share.
                new ExplosionEngine(ref sheet);
                ExplosionEngine.Add(Vector2.Zero, ExplosionType.Large);
            });
            LinkedList<Explosion> explosions;
            ExplosionEngine.GetExplosionDamage(out explosions);

            // The explosion just added is expected at the end of the list.
            Assert.Equal(100f, explosions.Last.Value.Damage);
            Assert.Equal(30f, explosions.Last.Value.Radius);
        }

        Texture2D Sheet()
        {
            // The screen manager hands out the shared sprite sheet through an out parameter, read
            // inside game.Run.
            return game.Run(() => { Texture2D sheet; game.Screens.GetSpriteSheet(out sheet); return sheet; });
        }

        Paratrooper Trooper(GameplayScreen mission, Vector2 position)
        {
            // The paratrooper is built from the mission's own content manager and force-field
            // texture, at the given position with zero velocity.
            ContentManager content = GameFixture.Field<ContentManager>(mission, "content");
            Texture2D sheet = Sheet(), forceField = GameFixture.Field<Texture2D>(mission, "forceFieldTexture");
            return new Paratrooper(ref content, position, Vector2.Zero, 90f, ref sheet, ref forceField);
        }

        [Fact]
        public void PlayerShotsAndHitsWithinTheHitRadiusOfTheBulletsPathAreCounted()
        {
            Mission01 mission = Start(new Mission01());
            game.Run(() =>
            {
                Player player = GameFixture.Field<Player>(mission, "player");
                ControlState control = GameFixture.Field<ControlState>(player, "control");
                // The current pad state has the right trigger fully down while the previous state
                // is at rest, so the update sees a fresh trigger pull.
                GameFixture.SetField(control, "gamepadState", new GamePadState(Vector2.Zero, Vector2.Zero, 0f, 1f, new Buttons[0]));
                GameFixture.SetField(control, "lastGamepadState", new GamePadState());
                // Large elapsed times clear the use, fire and reload waits, so this single update
                // fires a shot.
                GameFixture.SetField(player, "timeSinceLastUse", 10f);
                Gun gun = GameFixture.Field<Gun>(player, "fireArm");
                GameFixture.SetField(gun, "timeSinceLastShot", 10f);
                GameFixture.SetField(gun, "timeSinceLastReload", 10f);
                player.Update(0.016f);
                Assert.Equal(1f, player.BulletShots());

                // The bullet's step from -50 to 50 passes 60 from the target, inside its radius of 100.
                Paratrooper target = Trooper(mission, new Vector2(100000, -5000));
                Environment env = GameFixture.Field<Environment>(mission, "env");
                env.Add(target);
                BulletEngine bullets = GameFixture.Field<BulletEngine>(mission, "bulletEngine");
                // The shot just fired is cleared so that only the hand-placed bullet below can
                // hit.
                bullets.Clear();
                // The bullet carries the player's ID, so a hit is credited to this player's hit
                // count.
                BulletEngine.PlayerAdd(new Vector2(99950, -4940), new Vector2(100, 0), player.IDNumber);
                env.CollisionDetection(ref bullets, ref player);
                // Target health drops to 90 and the player's hit count rises to one.
                Assert.Equal(90f, target.TotalHealth);
                Assert.Equal(1f, player.BulletHits());
            });
        }

        [Fact]
        public void UnconsciousAiStaysDownWithoutATarget()
        {
            Mission01 mission = Start(new Mission01());
            game.Run(() =>
            {
                Paratrooper trooper = Trooper(mission, new Vector2(0, -5000));
                // With no target nearby, an update must not move an unconscious paratrooper on to
                // any other action.
                trooper.ActionAI = AI.AIAction.Unconscious;
                trooper.Update(0.016f);
                Assert.Equal(AI.AIAction.Unconscious, trooper.ActionAI);
            });
        }

        [Fact]
        public void AttachedObjectKeepsItsOffsetUntilDetached()
        {
            Texture2D sheet = Sheet();
            FallingObject parent = new FallingObject(new Vector2(0, -1000), Environment.gravity, 1f, ref sheet);
            FallingObject child = new FallingObject(new Vector2(30, -1000), Environment.gravity, 1f, ref sheet);
            // The child starts 30 units to the right of the parent. After the parent updates, the
            // attached child must still sit 30 to the right, to 3 decimal places.
            parent.Attach(ref child);
            parent.Update(0.016f);
            Assert.Equal(30f, child.Position.X - parent.Position.X, 3);

            parent.DetachAll();
            // A second DetachAll with nothing attached must not throw or change anything.
            parent.DetachAll();
            Vector2 detached = child.Position;
            parent.Update(0.016f);
            // Once detached, the child no longer moves when the parent updates, and the parent's
            // mass equals the 1 it was built with.
            Assert.Equal(detached, child.Position);
            Assert.Equal(1f, parent.Mass);
        }

        [Fact]
        public void SeekingMissileTurnsFromItsLaunchHeading()
        {
            Texture2D sheet = Sheet();
            FallingObject target = new FallingObject(new Vector2(1000, -30000), 0f, 1f, ref sheet);
            // The target is 1000 to the right and 20000 further along negative Y. The missile
            // launches along -Y, so after one update it must have turned toward positive X while
            // still heading almost straight along -Y.
            Missile missile = new Missile(new Vector2(0, -10000), Vector2.Zero, -Vector2.UnitY, true);
            missile.SetTarget(ref target);
            missile.Update(0.016f);
            Vector2 direction = GameFixture.Field<Vector2>(missile, "direction");
            Assert.True(direction.Y < -0.99f && direction.X > 0, direction.ToString());
        }

        [Fact]
        public void ParticleBlownPastTheLeftEdgeComesBackOnScreen()
        {
            Texture2D sheet = Sheet();
            // A fixed seed makes the particle's setup repeat from run to run.
            Random random = new Random(1);
            ParticleEngine particles = new ParticleEngine(1, 100, 100, ref random, ref sheet);
            Particle particle = GameFixture.Field<List<Particle>>(particles, "particles")[0];
            // The only particle in a 100 by 100 area is put at x = -6, just past the left edge.
            // One update must bring it back within -5 to 105.
            particle.Position = new Vector2(-6, 50);
            particles.Update(ref random, Vector2.Zero);
            Assert.InRange(particle.Position.X, -5f, 105f);
        }

        [Fact]
        public void DistanceTriggerFiresOnceItsDistanceIsTravelled()
        {
            Start(new Mission01());
            Texture2D sheet = Sheet();
            FallingObject traveler = new FallingObject(Vector2.Zero, 0f, 1f, ref sheet);
            bool fired = false;
            // The trigger is not stored and reports only through its callback. It watches the
            // traveller for 100 units of distance.
            game.Run(() => new Trigger<FallingObject>(() => fired = true, game.Game, 100f, ref traveler));
            // Nine 10-unit moves make 90, still short of 100, so the trigger must stay silent.
            for (int i = 0; i < 9; i++)
            {
                traveler.Position += new Vector2(10, 0);
                game.Step(16);
            }
            Assert.False(fired);
            // A further 15 units bring the total to 105, past 100, so the trigger fires.
            traveler.Position += new Vector2(15, 0);
            game.Step(16);
            Assert.True(fired);
        }

        [Fact]
        public void PauseMenuResumesOrAsksBeforeRestartingAndQuitting()
        {
            // CurrentMission 3 is what makes Restart Level load Mission03.
            GameStateManagementGame.PlayerOneID.CurrentMission = 3;
            PauseMenuScreen pause = new PauseMenuScreen();
            game.Reset(pause);
            game.Choose(pause, "Resume Game");
            Assert.True(pause.IsExiting);

            AssertConfirmedLoad(new PauseMenuScreen(), "Restart Level", typeof(Mission03));
            // Quitting leaves exactly the background with the main menu above it.
            AssertConfirmedLoad(new PauseMenuScreen(), "Quit Game", typeof(BackgroundScreen), typeof(MainMenuScreen));
        }

        [Fact]
        public void FailedMenuAsksBeforeRestartingAndQuitting()
        {
            // Mission 9 is set, so Restart Level on the failed menu must load Mission09.
            GameStateManagementGame.PlayerOneID.CurrentMission = 9;
            AssertConfirmedLoad(new FailedMenuScreen(), "Restart Level", typeof(Mission09));
            AssertConfirmedLoad(new FailedMenuScreen(), "Quit Game", typeof(BackgroundScreen), typeof(MainMenuScreen));
        }

        /// <summary>
        /// The entry is chosen and a confirmation message box must appear on top, which is then
        /// accepted with Enter. The loading screen now on top must hold exactly the given screen
        /// types, in order, in its screensToLoad field.
        /// </summary>
        void AssertConfirmedLoad(GameScreen menu, string entry, params Type[] loaded)
        {
            game.Reset(menu);
            game.Choose(menu, entry);
            Assert.IsType<MessageBoxScreen>(game.Top);
            game.Run(() => game.Top.HandleInput(GameFixture.Press(Keys.Enter)));

            GameScreen loading = game.Top;
            Assert.IsType<LoadingScreen>(loading);
            Assert.Equal(loaded, GameFixture.Field<GameScreen[]>(loading, "screensToLoad").Select(screen => screen.GetType()));
        }
    }
}
