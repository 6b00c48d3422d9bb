/*
 * Two briefing lines, each paired by index with the message type at the same position in
 * MessageTypes.
 */
namespace SkyDiveGame
{
    public static class Mission10Briefing
    {
        public static string[] BriefingStrings = 
        { 
            "Oxygen Seperation",
             "Stay alive"
        };

        public static BriefingMessages[] MessageTypes =
        {
            BriefingMessages.InstructionHeading,
            BriefingMessages.InstructionSubText
        };
    }
}
