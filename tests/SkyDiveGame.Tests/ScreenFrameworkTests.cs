/*
 * Checks the screen framework itself: key handling in a menu, message box outcomes, the way
 * LoadingScreen replaces the stack and the cycling theme colour. Key presses go straight to
 * HandleInput inside game.Run, and the stack is read through game.Screens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SkyDiveGame.Screens.Info_Screens;
using Xunit;

namespace SkyDiveGame.Tests
{
    [Collection("Game")]
    public class ScreenFrameworkTests
    {
        readonly GameFixture game;

        public ScreenFrameworkTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void AboutMenuFollowsTheKeysAndEachEntryOpensItsScreen()
        {
            // The order matches the About menu's entries, so the loop index also counts the Down
            // presses needed to reach each one.
            Type[] opened = { typeof(Credits), typeof(SpecialThanks), typeof(Reason), typeof(Tools) };
            for (int entry = 0; entry < opened.Length; entry++)
            {
                Info about = new Info();
                game.Reset(about);
                game.Run(() =>
                {
                    for (int i = 0; i < entry; i++)
                        about.HandleInput(GameFixture.Press(Keys.Down));
                    about.HandleInput(GameFixture.Press(Keys.Enter));

                    GameScreen top = game.Screens.GetScreens().Last();
                    Assert.IsType(opened[entry], top);
                    // Escape must start closing the opened screen, and later steps must return the
                    // About menu to the top.
                    top.HandleInput(GameFixture.Press(Keys.Escape));
                    Assert.True(top.IsExiting);
                });
                game.Step(100, 6);
                Assert.Same(about, game.Top);
            }

            game.Choose(game.Top, "Back");
            Assert.True(game.Top.IsExiting);
        }

        [Fact]
        public void MessageBoxRaisesAcceptedOnSelectAndNotOnCancel()
        {
            MainMenuScreen menu = new MainMenuScreen();
            game.Reset(menu);

            game.Choose(menu, "Exit");
            GameScreen box = game.Top;
            Assert.IsType<MessageBoxScreen>(box);
            // The exit confirmation is a popup over the main menu.
            Assert.True(box.IsPopup);
            game.Run(() => box.HandleInput(GameFixture.Press(Keys.Escape)));
            Assert.True(box.IsExiting);
            // Escape cancels the box without telling the game to exit.
            Assert.False(GameFixture.Field<bool>(game.Game, "_shouldExit"));

            game.Choose(menu, "Exit");
            game.Run(() =>
            {
                // Enter accepts the box, which must set the game's exit flag.
                game.Screens.GetScreens().Last().HandleInput(GameFixture.Press(Keys.Enter));
                Assert.True(GameFixture.Field<bool>(game.Game, "_shouldExit"));
                // Keep the shared game running for the other tests.
                GameFixture.SetField(game.Game, "_shouldExit", false);
                GameFixture.SetField(game.Game, "_suppressDraw", false);
            });
        }

        [Fact]
        public void LoadingScreenLeavesExactlyTheGivenScreens()
        {
            game.Reset(new BackgroundScreen(), new MainMenuScreen(), new OptionsMenuScreen());
            BackgroundScreen background = new BackgroundScreen();
            MainMenuScreen menu = new MainMenuScreen();

            // The load starts over a three-screen stack. Afterwards only the given background and
            // menu instances may remain, in that order.
            game.Run(() => LoadingScreen.Load(game.Screens, false, PlayerIndex.One, background, menu));
            game.FramesUntil(() => game.Screens.GetScreens().Contains(menu));

            Assert.Equal(new GameScreen[] { background, menu }, game.Run(() => game.Screens.GetScreens()));
        }

        [Fact]
        public void ThemeColourBlendsStepByStepThroughItsCycle()
        {
            game.Reset(new MainMenuScreen());
            HashSet<Color> colours = new HashSet<Color>();
            for (int i = 0; i < 10; i++)
            {
                game.Step(999);
                colours.Add(ScreenManager.CustomColor);
            }

            // Sampled once per step, ten samples must give at least 8 distinct colours.
            Assert.True(colours.Count >= 8, colours.Count + " colours in 10 s");
        }
    }
}
