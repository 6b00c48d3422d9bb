/*
 * Builds a credits screen with one selectable Back entry. Every credit line is added as display
 * text. A parallel array of message tags says, index by index, which lines get the fixed subtext
 * colour.
 */
using Microsoft.Xna.Framework;

namespace SkyDiveGame.Screens.Info_Screens
{
    class Credits : MenuScreen
    {
        private readonly string[] creditString = {
            "Game Design",
            "Alex Marlow",
            "Sam Fenwick",
            "",
            "Character Artwork",
            "Jordan Pell",
            "",
            "Audio",
            "Tonewright",
            "",
            "Contact us at: contact@studio.example"};

        /// <summary>
        /// The tags must match creditString one for one. A shorter array makes the lookup in the
        /// constructor run past its end.
        /// </summary>
        private readonly BriefingMessages[] creditColor = 
            {   BriefingMessages.InstructionHeading,
                BriefingMessages.InstructionSubText,
                BriefingMessages.InstructionSubText,
                BriefingMessages.Null,
                BriefingMessages.InstructionHeading,
                BriefingMessages.InstructionSubText,
                BriefingMessages.Null,
                BriefingMessages.InstructionHeading,
                BriefingMessages.InstructionSubText,
                BriefingMessages.Null,
                BriefingMessages.InstructionSubText
            };

        //The constructor
        public Credits() : base("Credits")
        {
            MenuEntry mBack = new MenuEntry("Back");
            mBack.Selected += this.OnCancel;
            // Back is the only entry in MenuEntries, so it is the only thing that can be selected.
            MenuEntries.Add(mBack);

            int count = 0;

            foreach (string credit in creditString)
            {
                MenuEntry m = new MenuEntry(credit);
                // Only InstructionSubText lines get a fixed colour with interpolation turned off.
                // Heading and Null lines keep the entry's default look.
                if (creditColor[count++] == BriefingMessages.InstructionSubText)
                {
                    m.DefaultColor = BriefingColors.MessageColor(BriefingMessages.InstructionSubText);
                    m.InterpolatingColor = false;
                }
                this.MenuText.Add(m);
            }

            
        }
    }
}
