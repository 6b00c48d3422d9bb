/*
 * Text for the mission two briefing, held as two parallel arrays: BriefingStrings holds each line,
 * and MessageTypes at the same index gives that line's style, so both arrays must keep the same
 * length and order.
 */
namespace SkyDiveGame
{
    public static class Mission02Briefing
    {
        public static string[] BriefingStrings =
        {
            "CQC Training",

            "- Disable others through the use of melee",

            "",

            "Objectives",
            "- Destroy two crates with melee",
            "- Cut a parachute off of a crate",

            "",
            
            "Instructions - Melee",
            "- Melee is performed by <B> when close to a target",

            "Instructions - Cutting a parachute",
            "- The chute must be already open",
            "- Cut parachute off of target with <Y> when near"

        };

        /// <summary>
        /// Twelve entries, one for each string above: each empty string pairs with Null and each
        /// heading with its heading type.
        /// </summary>
        public static BriefingMessages[] MessageTypes =
        {
            BriefingMessages.Title,
            BriefingMessages.TitleSubText,          
            BriefingMessages.Null,
            BriefingMessages.ObjectiveHeading,
            BriefingMessages.ObjectiveSubText,
            BriefingMessages.ObjectiveSubText,
            BriefingMessages.Null,
            BriefingMessages.InstructionHeading,
            BriefingMessages.InstructionSubText,
            BriefingMessages.InstructionHeading,
            BriefingMessages.InstructionSubText,
            BriefingMessages.InstructionSubText
        };
    }
}
