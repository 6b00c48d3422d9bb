/*
 * Builds the mission select menu and routes each entry's selection to the screen it opens. The
 * constructor creates fourteen entries, hooks each Selected event to a handler, and adds them to
 * MenuEntries in display order. Story 01 goes through LoadingScreen.Load, and Missions 01 to 03
 * push a BriefingScreen keyed by a two-digit string. Story 02 and 03 and Missions 04 onward first
 * ask GameStateManagementGame.IsTrialMode; in trial they post a message to the text engine instead
 * of opening anything.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;


namespace SkyDiveGame
{
    /// <summary>
    /// The mission select screen lists the story cinematics and missions,
    /// locking the later ones while the game runs in trial mode.
    /// </summary>
    class LevelSelectScreen : MenuScreen
    {
        /// <summary>
        /// Creating an entry, hooking it and adding it are three separate steps. An entry that is
        /// created and hooked but not added never appears, and the Add order alone sets the
        /// on-screen order.
        /// </summary>
        public LevelSelectScreen()
            : base("Mission Select")
        {
            // Create our menu entries.
            MenuEntry story01MenuEntry = new MenuEntry("Story 01");

            MenuEntry mission01MenuEntry = new MenuEntry("Mission 01");
            MenuEntry mission02MenuEntry = new MenuEntry("Mission 02");
            MenuEntry mission03MenuEntry = new MenuEntry("Mission 03");

            MenuEntry story02MenuEntry   =   new MenuEntry("Story 02");

            MenuEntry mission04MenuEntry = new MenuEntry("Mission 04");
            MenuEntry mission05MenuEntry = new MenuEntry("Mission 05");
            MenuEntry mission06MenuEntry = new MenuEntry("Mission 06");

            MenuEntry story03MenuEntry   =   new MenuEntry("Story 03");

            MenuEntry mission07MenuEntry = new MenuEntry("Mission 07");
            MenuEntry mission08MenuEntry = new MenuEntry("Mission 08");
            MenuEntry mission09MenuEntry = new MenuEntry("Mission 09");

            // Labelled Credits but hooked to Level10EntrySelected, so choosing it opens the
            // briefing keyed "10", or shows the trial message.
            MenuEntry mission10MenuEntry = new MenuEntry("Credits");
            MenuEntry backMenuEntry      = new MenuEntry("Back");
    
            // Hook up menu event handlers.
            story01MenuEntry.Selected      += Story01EntrySelected;

            mission01MenuEntry.Selected += Level01EntrySelected;
            mission02MenuEntry.Selected += Level02EntrySelected;
            mission03MenuEntry.Selected += Level03EntrySelected;

            story02MenuEntry.Selected      += Story02EntrySelected;

            mission04MenuEntry.Selected += Level04EntrySelected;
            mission05MenuEntry.Selected += Level05EntrySelected;
            mission06MenuEntry.Selected += Level06EntrySelected;

            story03MenuEntry.Selected      += Story03EntrySelected;

            mission07MenuEntry.Selected += Level07EntrySelected;
            mission08MenuEntry.Selected += Level08EntrySelected;
            mission09MenuEntry.Selected += Level09EntrySelected;

            mission10MenuEntry.Selected += Level10EntrySelected;
            // Back reuses the inherited OnCancel handler rather than a handler of its own.
            backMenuEntry.Selected     += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(story01MenuEntry);

            MenuEntries.Add(mission01MenuEntry);
            MenuEntries.Add(mission02MenuEntry);
            MenuEntries.Add(mission03MenuEntry);

            MenuEntries.Add(story02MenuEntry);

            MenuEntries.Add(mission04MenuEntry);
            MenuEntries.Add(mission05MenuEntry);
            MenuEntries.Add(mission06MenuEntry);

            MenuEntries.Add(story03MenuEntry);

            MenuEntries.Add(mission07MenuEntry);
            MenuEntries.Add(mission08MenuEntry);
            MenuEntries.Add(mission09MenuEntry);

            MenuEntries.Add(mission10MenuEntry);
            MenuEntries.Add(backMenuEntry);
        }
        /// <summary>
        /// Only forwards to MenuScreen.Update; this screen has no per-frame logic of its own.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
          
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Story 01 is not gated by trial mode. It is loaded through LoadingScreen.Load with the
        /// selecting player's index, instead of being stacked with AddScreen like the briefings.
        /// </summary>
        void Story01EntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new Story01());
        }

        /// <summary>
        /// Gated: in trial mode the selection only shows a message through TextEngine.Add on
        /// ActorOne and no screen changes. Otherwise the cinematic loads the same way as Story 01.
        /// </summary>
        void Story02EntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.IsTrialMode())
                SkyDiveGame.Text.TextEngine.Add("This stunning cinematic available with full version.", SkyDiveGame.Text.TextModuleID.ActorOne);
            else
                LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Story02());
        }

        /// <summary>
        /// Same gate and message as Story02EntrySelected, loading Story03 when not in trial.
        /// </summary>
        void Story03EntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.IsTrialMode())
                SkyDiveGame.Text.TextEngine.Add("This stunning cinematic available with full version.", SkyDiveGame.Text.TextModuleID.ActorOne);
            else
                LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Story03());
        }


        /// <summary>
        /// Missions 01 to 03 are open in every mode. The briefing screen is added on top of this
        /// menu for the player who made the choice, keyed by the string "01".
        /// </summary>
        void Level01EntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new BriefingScreen("01"), e.PlayerIndex);
        }

        void Level02EntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new BriefingScreen("02"), e.PlayerIndex);
        }

        void Level03EntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new BriefingScreen("03"), e.PlayerIndex);
        }

        /// <summary>
        /// Missions 04 to 10 share this shape. The trial check runs on every selection, so its
        /// current answer decides each time without rebuilding the menu. The key passed to
        /// BriefingScreen is the zero-padded mission number, for example "04".
        /// </summary>
        void Level04EntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.IsTrialMode())
                SkyDiveGame.Text.TextEngine.Add("Available with full version.", SkyDiveGame.Text.TextModuleID.ActorOne);
            else
                ScreenManager.AddScreen(new BriefingScreen("04"), e.PlayerIndex);
        }

        void Level05EntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.IsTrialMode())
                SkyDiveGame.Text.TextEngine.Add("Available with full version.", SkyDiveGame.Text.TextModuleID.ActorOne);
            else
                ScreenManager.AddScreen(new BriefingScreen("05"), e.PlayerIndex);
        }

        void Level06EntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.IsTrialMode())
                SkyDiveGame.Text.TextEngine.Add("Available with full version.", SkyDiveGame.Text.TextModuleID.ActorOne);
            else
                ScreenManager.AddScreen(new BriefingScreen("06"), e.PlayerIndex);
        }

        /// <summary>
        /// Only the key changes between these handlers. A new mission needs its own handler, entry,
        /// hook and Add.
        /// </summary>
        void Level07EntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.IsTrialMode())
                SkyDiveGame.Text.TextEngine.Add("Available with full version.", SkyDiveGame.Text.TextModuleID.ActorOne);
            else
                ScreenManager.AddScreen(new BriefingScreen("07"), e.PlayerIndex);
        }

        void Level08EntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.IsTrialMode())
                SkyDiveGame.Text.TextEngine.Add("Available with full version.", SkyDiveGame.Text.TextModuleID.ActorOne);
            else
                ScreenManager.AddScreen(new BriefingScreen("08"), e.PlayerIndex);
        }

        void Level09EntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.IsTrialMode())
                SkyDiveGame.Text.TextEngine.Add("Available with full version.", SkyDiveGame.Text.TextModuleID.ActorOne);
            else
                ScreenManager.AddScreen(new BriefingScreen("09"), e.PlayerIndex);
        }

        void Level10EntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (GameStateManagementGame.IsTrialMode())
                SkyDiveGame.Text.TextEngine.Add("Available with full version.", SkyDiveGame.Text.TextModuleID.ActorOne);
            else
                ScreenManager.AddScreen(new BriefingScreen("10"), e.PlayerIndex);
        }
    }
}
