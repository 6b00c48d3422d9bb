/*
 * A title menu with a single "Press Start" entry. Selecting it records the index of the player who
 * pressed. If that player is signed in, it pushes the background and main menu screens and sets
 * ControllingPlayerIndex, which lets the game begin storage device selection. Otherwise Update
 * keeps showing the sign-in Guide whenever it is hidden, and proceeds once that player appears
 * among the signed-in gamers. The complete flag makes the hand-off happen only once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;

namespace SkyDiveGame.Screens
{
    class StartScreen : MenuScreen
    {
        #region Fields
        PlayerIndex index;
        bool signedIn = false;
        bool indexFound = false;
        bool complete = false;        
        #endregion

        #region Initialization
        public StartScreen()
            : base("Project Windstorm")
        {
            MenuEntry startMenuEntry = new MenuEntry("Press Start");

            startMenuEntry.Selected += StartSelected;
            MenuEntries.Add(startMenuEntry);
        }
        #endregion

        #region Handle Input
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Sign-in is retried only after Start has been pressed, and only until the hand-off
            // has happened.
            if (IsActive && !complete && indexFound)
            {
                if(!Guide.IsVisible)
                {
                    foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                    {
                        // signedIn is never set back to false once it becomes true.
                        if (gamer.PlayerIndex == index)
                            signedIn = true;
                    }

                    if (signedIn)
                    {
                        complete = true;
                        this.ScreenManager.AddScreen(new BackgroundScreen(), index);
                        this.ScreenManager.AddScreen(new MainMenuScreen(), index);
                        GameStateManagementGame.ControllingPlayerIndex = index;
                    }
                    else
                        SignInPlayer(index);
                }
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// This handles the case where the pressing player is already signed in, which skips the
        /// sign-in Guide entirely.
        /// </summary>
        void StartSelected(object sender, PlayerIndexEventArgs e)
        {
            index = e.PlayerIndex;            
            indexFound = true;

            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (gamer.PlayerIndex == index)
                    signedIn = true;
            }

            if (signedIn)
            {
                complete = true;
                this.ScreenManager.AddScreen(new BackgroundScreen(), index);
                this.ScreenManager.AddScreen(new MainMenuScreen(), index);
                GameStateManagementGame.ControllingPlayerIndex = index;
            }
        }

        private void SignInPlayer(PlayerIndex playerIndex)
        {
            if (!Guide.IsVisible)
            {
                try
                {
                    // This shows one sign-in pane, without requiring online profiles.
                    Guide.ShowSignIn(1, false);
                }
                catch (GuideAlreadyVisibleException)
                {
                    //if the guide is already visible, we don't want to do anything
                }
            }

        }
        #endregion
    }
}
