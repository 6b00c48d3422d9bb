using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace SkyDiveGame.Tests
{
    [Collection("Game")]
    public class StoryTests
    {
        readonly GameFixture game;

        public StoryTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void StoryPlaysItsLinesInOrderAndReturnsToTheMainMenu()
        {
            game.SignIn();
            game.Reset(new Story01());
            List<string> shown = new List<string>();
            for (int i = 0; i < 30 && !game.Run(() => game.Screens.GetScreens().Any(screen => screen is LoadingScreen)); i++)
            {
                game.Step(999);
                foreach (string line in GameFixture.Lines(Text.TextModuleID.ActorTwo))
                    if (!shown.Contains(line))
                        shown.Add(line);
            }

            Assert.Equal(new[]
            {
                "...Here I live for unknown reasons.",
                "Offered a position to make a difference was a dream.",
                "It was a quaint and poky night full of l'ordinaire...",
                "Yet down through the night which sapped us",
                "Came a most ridiculous filter through which we were pushed.",
            }, shown);
            game.FramesUntil(() => game.Screens.GetScreens().Last() is MainMenuScreen);
        }
    }
}
