/*
 * Builds a special thanks screen the same way as the credits. There is one Back entry, and each
 * text line is coloured by the tag at the same index of a parallel array.
 */
using Microsoft.Xna.Framework;

namespace SkyDiveGame.Screens.Info_Screens
{
    class SpecialThanks : MenuScreen
    {
        private readonly string[] specialString = {
            "Casey Marlow",
            "  - For being a lovely wife",
            "",
            "Dana Whitfield",
            "  - For being a lovely girlfriend",
            ""
        };

        /// <summary>
        /// There are six tags for six lines, matched by position: a heading, a subtext line and a
        /// blank for each person.
        /// </summary>
        private readonly BriefingMessages[] specialColor = 
            {   BriefingMessages.InstructionHeading,
                BriefingMessages.InstructionSubText,
                BriefingMessages.Null,
                BriefingMessages.InstructionHeading,
                BriefingMessages.InstructionSubText,
                BriefingMessages.Null
            };

        //The constructor
        public SpecialThanks() : base("Special Thanks")
        {
            MenuEntry mBack = new MenuEntry("Back");
            mBack.Selected += this.OnCancel;
            MenuEntries.Add(mBack);

            int count = 0;

            foreach (string line in specialString)
            {
                MenuEntry m = new MenuEntry(line);
                // Only InstructionSubText lines are recoloured and stop interpolating; the others
                // keep the default look.
                if (specialColor[count++] == BriefingMessages.InstructionSubText)
                {
                    m.DefaultColor = BriefingColors.MessageColor(BriefingMessages.InstructionSubText);
                    m.InterpolatingColor = false;
                }
                this.MenuText.Add(m);
            }

            
        }
    }
}
