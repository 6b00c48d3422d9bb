/*
 * Holds the title and subtitle lines for the mission 5 briefing, with a parallel array giving each
 * line's message type, index for index.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace SkyDiveGame
{
    public static class Mission05Briefing
    {
        public static string[] BriefingStrings = new string[] 
        {
            "Agility Test","- Controlling speed to survive"
        };

        public static BriefingMessages[] MessageTypes = new BriefingMessages[]
        {
            BriefingMessages.Title,BriefingMessages.TitleSubText
        };
    }
}
