/*
 * Checks the path from the start screen: after Enter, player one is signed in, the profile has
 * loaded and the background sits directly under the main menu. The assembly attribute turns off
 * xUnit test parallelization, so tests sharing the game fixture run one at a time.
 */
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using SkyDiveGame.Screens;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SkyDiveGame.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture game;

        public StartTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void StartScreenSignsInLoadsTheProfileAndShowsTheMainMenu()
        {
            game.Reset(new StartScreen());
            // After two frames the manager's font must be loaded.
            game.Frames(2);
            Assert.NotNull(game.Run(() => game.Screens.Font));

            game.Run(() => game.Top.HandleInput(GameFixture.Press(Keys.Enter)));
            game.FramesUntil(() => game.Screens.loaded && game.Screens.GetScreens()[^1] is MainMenuScreen);

            Assert.Contains(Gamer.SignedInGamers, g => g.PlayerIndex == Microsoft.Xna.Framework.PlayerIndex.One);
            Assert.IsType<BackgroundScreen>(game.Run(() => game.Screens.GetScreens()[^2]));
        }
    }
}
