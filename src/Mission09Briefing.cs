/*
 * Holds the lines of one mission briefing alongside a parallel array that tags each line with a
 * display style, so entry i of one describes entry i of the other.
 */
namespace SkyDiveGame
{
    public static class Mission09Briefing
    {
        public static string[] BriefingStrings = 
        {
            "The Doomsday Fleet",
            "- A large group of troop carriers has",
            "  been caught out of position",
            "",
            "Instructions - Destroy the Fleet",
            "- Plant C4 on enemy planes",
            "- Grab onto planes then follow arming sequences"

        };

        /// <summary>
        /// Must match BriefingStrings in length and order; the blank line pairs with Null.
        /// </summary>
        public static BriefingMessages[] MessageTypes =
        {
            BriefingMessages.InstructionHeading,
            BriefingMessages.InstructionSubText,
            BriefingMessages.InstructionSubText,
            BriefingMessages.Null,
            BriefingMessages.InstructionHeading,
            BriefingMessages.InstructionSubText,
            BriefingMessages.InstructionSubText
        };
    }
}
