/*
 * Builds the menu shown before a mission. The constructor adds Continue and Back entries, then
 * reads the numbered mission's static briefing tables and turns each line into a coloured,
 * non-selectable text row. The level is kept as the string it arrived as, and Continue hands that
 * same string to PreplayScreen. Back closes the screen through the base cancel handler. The string
 * must parse as an integer, or the constructor throws before any briefing text is added.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using SkyDiveGame.Text;

namespace SkyDiveGame
{
    class BriefingScreen : MenuScreen
    {
        /// <summary>
        /// Mission id exactly as it was passed in, reused for the next screen; only
        /// LoadLevelBriefing works with its parsed number.
        /// </summary>
        string level;
        /// <summary>
        /// Example: "05" gives the title "Mission 05 Briefing" and, after int.Parse, loads the
        /// mission 5 tables; "5" loads the same tables under the title "Mission 5 Briefing".
        /// </summary>
        public BriefingScreen(string level): base("Mission " + level + " Briefing")
        {
            this.level = level;
            MenuEntry startEntry = new MenuEntry("Continue");
            MenuEntry back = new MenuEntry("Back");

            startEntry.Selected += StartEntrySelected;
            back.Selected += OnCancel;

            MenuEntries.Add(startEntry);
            MenuEntries.Add(back);

            // Runs after the two entries are added, so the briefing goes into MenuText while
            // Continue and Back stay the only MenuEntries; int.Parse throws a FormatException on
            // text that is not a whole number.
            LoadLevelBriefing(int.Parse(level));
        }

        public override void LoadContent()
        {
            
            base.LoadContent();
        }

        private void LoadLevelBriefing(int level)
        {
            Color defaultColor = Color.Snow;
            string[] BriefingStrings = null;
            BriefingMessages[] MessageTypes = null;
            int BriefingLength = 0;
            // Both lengths are read because the two arrays need not match in size; the loop below
            // is driven by the string count alone.
            int MessageLength = 0;

            // Levels 1 to 10 have briefings; any other number leaves the arrays null and adds no
            // text.
            switch(level)
            {
                case 1:
                    {
                        BriefingStrings = Mission01Briefing.BriefingStrings;
                        MessageTypes = Mission01Briefing.MessageTypes;
                        BriefingLength = BriefingStrings.Length;
                        MessageLength = MessageTypes.Length;
                    }
                    break;

                case 2:
                    {
                        BriefingStrings = Mission02Briefing.BriefingStrings;
                        MessageTypes = Mission02Briefing.MessageTypes;
                        BriefingLength = BriefingStrings.Length;
                        MessageLength = MessageTypes.Length;
                    }
                    break;

                case 3:
                    {
                        BriefingStrings = Mission03Briefing.BriefingStrings;
                        MessageTypes = Mission03Briefing.MessageTypes;
                        BriefingLength = BriefingStrings.Length;
                        MessageLength = MessageTypes.Length;
                    }
                    break;
                case 4:
                    {
                        BriefingStrings = Mission04Briefing.BriefingStrings;
                        MessageTypes = Mission04Briefing.MessageTypes;
                        BriefingLength = BriefingStrings.Length;
                        MessageLength = MessageTypes.Length;
                    }
                    break;
                case 5:
                    {
                        BriefingStrings = Mission05Briefing.BriefingStrings;
                        MessageTypes = Mission05Briefing.MessageTypes;
                        BriefingLength = BriefingStrings.Length;
                        MessageLength = MessageTypes.Length;
                    }
                    break;
                case 6:
                    {
                        BriefingStrings = Mission06Briefing.BriefingStrings;
                        MessageTypes = Mission06Briefing.MessageTypes;
                        BriefingLength = BriefingStrings.Length;
                        MessageLength = MessageTypes.Length;
                    }
                    break;
                case 7:
                    {
                        BriefingStrings = Mission07Briefing.BriefingStrings;
                        MessageTypes = Mission07Briefing.MessageTypes;
                        BriefingLength = BriefingStrings.Length;
                        MessageLength = MessageTypes.Length;
                    }
                    break;
                case 8:
                    {
                        BriefingStrings = Mission08Briefing.BriefingStrings;
                        MessageTypes = Mission08Briefing.MessageTypes;
                        BriefingLength = BriefingStrings.Length;
                        MessageLength = MessageTypes.Length;
                    }
                    break;
                case 9:
                    {
                        BriefingStrings = Mission09Briefing.BriefingStrings;
                        MessageTypes = Mission09Briefing.MessageTypes;
                        BriefingLength = BriefingStrings.Length;
                        MessageLength = MessageTypes.Length;
                    }
                    break;
                case 10:
                    {
                        BriefingStrings = Mission10Briefing.BriefingStrings;
                        MessageTypes = Mission10Briefing.MessageTypes;
                        BriefingLength = BriefingStrings.Length;
                        MessageLength = MessageTypes.Length;
                    }
                    break;
            }

            if (BriefingStrings == null)
                return;

            for (int i = 0; i < BriefingLength; i++)
            {
                MenuEntry tEntry = new MenuEntry(BriefingStrings[i]);
                // Lines past the end of MessageTypes fall back to Snow instead of indexing out of
                // range; for example, three strings with two types give the third line the default
                // colour.
                if (i < MessageLength)
                    tEntry.DefaultColor = BriefingColors.MessageColor(MessageTypes[i]);
                else
                    tEntry.DefaultColor = defaultColor;
                tEntry.InterpolatingColor = false;
                // Added to MenuText with no Selected handler, so each briefing line is shown but
                // cannot be chosen.
                MenuText.Add(tEntry);
            }
        }

        private void StartEntrySelected(object sender, PlayerIndexEventArgs e)
        {

            // Passes the unparsed string on, so PreplayScreen receives the same id the briefing
            // was built from.
            ScreenManager.AddScreen(new PreplayScreen(level), e.PlayerIndex);
        }
    }
}
