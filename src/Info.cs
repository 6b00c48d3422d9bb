#region Using Statements

using Microsoft.Xna.Framework;
using SkyDiveGame.Screens.Info_Screens;

#endregion

namespace SkyDiveGame
{
    /// <summary>
    /// The about screen is brought up over the top of the main menu
    /// screen, and lets the user view the credits, thanks, the reason
    /// behind the game and the tools used.
    /// </summary>
    class Info : MenuScreen
    {
        #region Initialization

        /// <summary>
        /// Entries appear in the order they are added to MenuEntries.
        /// </summary>
        public Info()
            : base("About")
        {
            // Create our menu entries.
            MenuEntry credits = new MenuEntry("Credits");
            MenuEntry thanks = new MenuEntry("Special Thanks");
            MenuEntry subject = new MenuEntry("Reason Behind This");
            MenuEntry tools = new MenuEntry("Tools Used");
            MenuEntry backEntry = new MenuEntry("Back");

            // Hook up menu event handlers.
            credits.Selected += CreditsEntrySelected;
            thanks.Selected += ThanksEntrySelected;
            subject.Selected += ReasonEntrySelected;
            tools.Selected += ToolsEntrySelected;
            // Back goes through OnCancel, so selecting it acts the same as pressing cancel on this
            // screen.
            backEntry.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(credits);
            MenuEntries.Add(thanks);
            MenuEntries.Add(subject);
            MenuEntries.Add(tools);
            MenuEntries.Add(backEntry);
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        #endregion

        #region Handle Input

        void CreditsEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Each handler pushes a new screen on top of this one. It passes along the index of
            // the player who selected, so that player keeps control.
            ScreenManager.AddScreen(new Credits(), e.PlayerIndex);
        }

        void ThanksEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new SpecialThanks(), e.PlayerIndex);
        }

        void ReasonEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new Reason(), e.PlayerIndex);
        }

        void ToolsEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new Tools(), e.PlayerIndex);
        }

        #endregion
    }
}
