using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace SkyDiveGame.Tests
{
    [Collection("Game")]
    public class GameplayTests
    {
        readonly GameFixture game;

        public GameplayTests(GameFixture game)
        {
            this.game = game;
        }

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
            game.Step(16);
            game.Run(() => File.Delete(game.SaveFile));
            return mission;
        }

        /// <summary>
        /// Steps one second at a time until the condition holds.
        /// </summary>
        void StepUntil(Func<bool> condition, int maxSeconds = 120)
        {
            for (int i = 0; i < maxSeconds && !game.Run(condition); i++)
                game.Step(999);
            Assert.True(game.Run(condition));
        }

        [Fact]
        public void CompletedMissionEndsAfterItsTenSecondCountdown()
        {
            Mission01 mission = Start(new Mission01());
            Assert.False(MediaPlayer.IsRepeating);
            Player player = GameFixture.Field<Player>(mission, "player");
            int xp = GameStateManagementGame.PlayerOneID.XP;
            game.Run(() =>
            {
                GameFixture.SetField(mission, "objectivesRequiredForComplete", 0);
                GameFixture.SetField(mission, "playerSpawned", true);
                player.Position = Vector2.Zero;
            });

            game.Step(999, 10);
            Assert.False(Shows<LoadingScreen>());
            Assert.Equal(xp, GameStateManagementGame.PlayerOneID.XP);

            game.Step(999);
            Assert.True(Shows<LoadingScreen>());
            Assert.Equal(xp + 100, GameStateManagementGame.PlayerOneID.XP);

            game.Step(100, 10);
            game.FramesUntil(() => game.Screens.GetScreens().Last() is MainMenuScreen);
            Assert.True(File.Exists(game.SaveFile));
        }

        [Fact]
        public void FailedObjectiveOrZeroHealthOpensTheFailedMenuAfterFiveSeconds()
        {
            foreach (bool byHealth in new[] { false, true })
            {
                Mission05 mission = Start(new Mission05());
                List<Objective> objectives = GameFixture.Field<List<Objective>>(mission, "objectives");
                StepUntil(() => objectives.Count == 1);
                if (byHealth)
                    game.Run(() => GameFixture.Field<Player>(mission, "player").BaseHealth = 0);
                else
                    StepUntil(() => objectives[0].IsFailed());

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
            StepUntil(() => GameFixture.Field<bool>(mission, "startDropping") && GameplayScreen.TotalTime > 39000);
            int xp = GameStateManagementGame.PlayerOneID.XP;
            game.Run(() => GameFixture.Field<Player>(mission, "player").Position = new Vector2(0, 0));

            game.Step(999, 2);

            Assert.Equal(xp + 1000, GameStateManagementGame.PlayerOneID.XP);
        }

        [Fact]
        public void Mission07BlueObjectiveIsCompletedByKillingBlue()
        {
            Mission07 mission = Start(new Mission07());
            StepUntil(() => GameFixture.Field<Objective>(mission, "objectiveBlue") != null);
            Objective blue = GameFixture.Field<Objective>(mission, "objectiveBlue");
            Environment env = GameFixture.Field<Environment>(mission, "env");
            Paratrooper blueTrooper = game.Run(() => Enumerable.Range(0, env.Count()).Select(env.Element)
                .OfType<Paratrooper>().Single(trooper => trooper.Color == Color.Blue));

            game.Run(() => blueTrooper.BaseHealth = 0);
            game.Step(999);
            Assert.True(blue.IsComplete());

            // The second radio line follows two seconds after the first.
            game.Step(999);
            Assert.Contains("*radio* Think like a man of action", GameFixture.Lines(Text.TextModuleID.ActorOne));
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
            Assert.Equal(new[] { 0.04f, 6.2f, 0.05f, 6.4f }, new[] { plane.Thrust, plane.MaxSpeed, enemy.Thrust, enemy.MaxSpeed });
        }

        [Fact]
        public void LargeExplosionDealsItsDamageWithinItsRadius()
        {
            game.Run(() =>
            {
                Texture2D sheet;
                game.Screens.GetSpriteSheet(out sheet);
                new ExplosionEngine(ref sheet);
                ExplosionEngine.Add(Vector2.Zero, ExplosionType.Large);
            });
            LinkedList<Explosion> explosions;
            ExplosionEngine.GetExplosionDamage(out explosions);

            Assert.Equal(100f, explosions.Last.Value.Damage);
            Assert.Equal(30f, explosions.Last.Value.Radius);
        }

        [Fact]
        public void PauseMenuResumesOrAsksBeforeRestartingAndQuitting()
        {
            GameStateManagementGame.PlayerOneID.CurrentMission = 3;
            PauseMenuScreen pause = new PauseMenuScreen();
            game.Reset(pause);
            game.Choose(pause, "Resume Game");
            Assert.True(pause.IsExiting);

            AssertConfirmedLoad(new PauseMenuScreen(), "Restart Level", typeof(Mission03));
            AssertConfirmedLoad(new PauseMenuScreen(), "Quit Game", typeof(BackgroundScreen), typeof(MainMenuScreen));
        }

        [Fact]
        public void FailedMenuAsksBeforeRestartingAndQuitting()
        {
            GameStateManagementGame.PlayerOneID.CurrentMission = 9;
            AssertConfirmedLoad(new FailedMenuScreen(), "Restart Level", typeof(Mission09));
            AssertConfirmedLoad(new FailedMenuScreen(), "Quit Game", typeof(BackgroundScreen), typeof(MainMenuScreen));
        }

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
