/*
 * Shows a menu screen listing tool names and what each was used for, with a single Back entry. The
 * text lines and their styles are parallel arrays. The constructor walks them together, adding
 * every line as menu text and giving subtext lines a fixed colour.
 */
using System;
using Microsoft.Xna.Framework;

namespace SkyDiveGame.Screens.Info_Screens
{
    class Tools : MenuScreen
    {
        readonly string[] toolString =
        {
            "Microsoft Visual Studio 2010 & XNA",
            "  - Programming Environment",
            "",
            "XNA Creators Club",
            "  - Code Examples",
            "  - Sound Effects",
            "",
            "Paint.Net",
            "  - Image manipulation",
            "",
            "Adobe Photoshop",
            "  - Image manipulation",
            "",
            "soundbible.com",
            "  - Sound Effects",
        };

        /// <summary>
        /// Must hold one entry per line of toolString, in the same order, since the constructor
        /// reads both arrays with the same counter.
        /// </summary>
        readonly BriefingMessages[] toolColor =
        {
            BriefingMessages.InstructionHeading,
            BriefingMessages.InstructionSubText,
            BriefingMessages.Null,

            BriefingMessages.InstructionHeading,
            BriefingMessages.InstructionSubText,
            BriefingMessages.InstructionSubText,
            BriefingMessages.Null,

            BriefingMessages.InstructionHeading,
            BriefingMessages.InstructionSubText,
            BriefingMessages.Null,

            BriefingMessages.InstructionHeading,
            BriefingMessages.InstructionSubText,
            BriefingMessages.Null,

            BriefingMessages.InstructionHeading,
            BriefingMessages.InstructionSubText,
        };

        public Tools()
            : base("Tools")
        {
            MenuEntry back = new MenuEntry("Back");
            back.Selected += OnCancel;
            // Back is the only entry added to MenuEntries; the text lines go into MenuText
            // instead.
            MenuEntries.Add(back);

            int count = 0;
            foreach (string single in toolString)
            {
                MenuEntry text = new MenuEntry(single);
                // Only subtext lines get the fixed colour, with interpolation switched off.
                // Headings and blank lines keep the menu's default styling.
                if (toolColor[count++] == BriefingMessages.InstructionSubText)
                {
                    text.DefaultColor = BriefingColors.MessageColor(BriefingMessages.InstructionSubText);
                    text.InterpolatingColor = false;
                }
                MenuText.Add(text);
            }
        }
    }
}
