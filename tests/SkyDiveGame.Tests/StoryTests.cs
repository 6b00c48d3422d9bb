/*
 * Covers the Story01 cutscene from start to finish and the way the story Scheduler shortens
 * transition durations.
 */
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
            Story01 story = new Story01();
            game.Reset(story);
            List<string> shown = new List<string>();
            // ActorTwo's text is sampled once per step, up to 30 times, until a loading screen
            // appears. Each line is kept once, in the order it was first seen.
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
            // The scene was played without looping, so it stays stopped at its end.
            Assert.Equal(Story.SceneState.Stopped, GameFixture.Field<Story.Scene>(story, "scene").GetState());
            // The story must then hand over to the main menu.
            game.FramesUntil(() => game.Screens.GetScreens().Last() is MainMenuScreen);
        }

        [Fact]
        public void SchedulerHoldsTheLastTransitionToHalfTheLastFrame()
        {
            // There is one frame of 1000 ms and two fades of 400 and 800. The first stays at 400
            // and the last is cut to 500, half the frame.
            Story.Frame frame = new Story.Frame();
            frame.SetDuration(1000);
            List<Story.Frame> frames = new List<Story.Frame> { frame };
            List<Story.Transition> transitions = new List<Story.Transition>
            {
                new Story.Transition(Story.TransitionType.Fade, null), new Story.Transition(Story.TransitionType.Fade, null),
            };
            transitions[0].SetDuration(400);
            transitions[1].SetDuration(800);

            // Initialize is given the lists by ref and shortens the durations in place, which is
            // why the original list is read afterwards.
            new Story.Scheduler().Initialize(ref frames, ref transitions);

            Assert.Equal(new[] { 400, 500 }, transitions.Select(transition => transition.GetDuration()));
        }
    }
}
