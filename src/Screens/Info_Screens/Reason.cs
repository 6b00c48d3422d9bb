/*
 * Shows a fixed page of text with a single Back entry. Each text line becomes a MenuEntry, and
 * reasonColor is a parallel array read by the same index, so both arrays must keep the same
 * length, nine entries each.
 */
using System;
using System.Linq;

namespace SkyDiveGame.Screens.Info_Screens {
    class Reason : MenuScreen {
        private readonly String[] reasonString =
            { "Why make a game?",
            "   We wanted to do something for XNA's Dream Build Play contest", 
            "so we thought of what could be decently fun to play.",
            "We decided that a sky-diving game would be pretty", 
            "neat to do so we iterated on that idea and came out with",
            "a military type falling shooter. Aside from that games are",
            "something fun and visually interactive to program which is",
            "a nice refreshing project in computing science.",
            ""};

        private readonly BriefingMessages[] reasonColor =
            { BriefingMessages.InstructionHeading,BriefingMessages.InstructionSubText,
              BriefingMessages.InstructionSubText,BriefingMessages.InstructionSubText,
              BriefingMessages.InstructionSubText,BriefingMessages.InstructionSubText,
              BriefingMessages.InstructionSubText,BriefingMessages.InstructionSubText,
              BriefingMessages.Null };

        public Reason()
            : base("Reason Behind This") {
            MenuEntry backMenuEntry = new MenuEntry("Back");
            // Selecting Back runs the inherited OnCancel.
            backMenuEntry.Selected += OnCancel;

            MenuEntries.Add(backMenuEntry);

            int i = 0;
            foreach (String rs in reasonString) {
                MenuEntry reasonEntry = new MenuEntry(rs);
                // Only sub-text lines get a fixed color with interpolation off; the heading and
                // the empty last line keep MenuEntry's defaults.
                if (reasonColor[i++] == BriefingMessages.InstructionSubText) {
                    reasonEntry.DefaultColor = BriefingColors.MessageColor(BriefingMessages.InstructionSubText);
                    reasonEntry.InterpolatingColor = false;
                }
                
                // Text lines go into MenuText, apart from MenuEntries, which holds Back.
                MenuText.Add(reasonEntry);
            }
        }
    }
}
