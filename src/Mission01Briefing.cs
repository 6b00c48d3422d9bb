/*
 * Holds the text of the first mission briefing as two arrays matched by index: each line of
 * BriefingStrings has its display style at the same position in MessageTypes.
 */
namespace SkyDiveGame
{
    public static class Mission01Briefing
    {
        /// <summary>
        /// Has 16 entries: a title with two sub-lines, a blank, two instruction headings each
        /// followed by one line, a blank, then a tip heading and six tip lines, with indented
        /// continuation lines. Adding or removing a line here needs the same change at the same
        /// index in MessageTypes.
        /// </summary>
        public static string[] BriefingStrings = {  "Basic Jump Training",
                                                    "- Learning how to control velocity",
                                                    "- Learning basic parachute operation",
                                                    "",
                                                    "Instructions - Movement",
                                                    "- Move with <Left Thumbstick>",
                                                    "Instructions - Parachute",
                                                    "- Open/cut parachute with <Left+Right Bumper>",
                                                    "",
                                                    "Tip - Parachute",
                                                    "- Parachute openings cause a lot of drag",
                                                    "  and can lead to rapid deceleration",
                                                    "- If care is not taken to slow rate of descent",
                                                    "  a gray-out will occur due to high G-forces",
                                                    "  - Gray-out, if severe enough, will cause a quick",
                                                    "    depletion of health"};

        /// <summary>
        /// Parallel to BriefingStrings and also 16 entries; Null pairs with each empty string, and
        /// continuation lines keep TipSubText.
        /// </summary>
        public static BriefingMessages[] MessageTypes = {BriefingMessages.Title,
                                                            BriefingMessages.TitleSubText,
                                                            BriefingMessages.TitleSubText,
                                                            BriefingMessages.Null,
                                                            BriefingMessages.InstructionHeading,
                                                            BriefingMessages.InstructionSubText,
                                                            BriefingMessages.InstructionHeading,
                                                            BriefingMessages.InstructionSubText,
                                                            BriefingMessages.Null,
                                                            BriefingMessages.TipHeading,
                                                            BriefingMessages.TipSubText,
                                                            BriefingMessages.TipSubText,
                                                            BriefingMessages.TipSubText,
                                                            BriefingMessages.TipSubText,
                                                            BriefingMessages.TipSubText,
                                                            BriefingMessages.TipSubText};

    }
}
