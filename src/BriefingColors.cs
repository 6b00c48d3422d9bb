/*
 * Maps a briefing message type to its text colour by using the enum's integer value as an index
 * into a fixed eleven-entry table, so the enum's order decides each message's colour.
 */
using System;
using Microsoft.Xna.Framework;
using SkyDiveGame.Text;

namespace SkyDiveGame
{
    public static class BriefingColors
    {
        public static Color MessageColor(BriefingMessages messageType)
        {
            return colors[(int)messageType];
        }

        static Byte r = 150, g = 50, b = 255;

        static Color custom = new Color(r, g, b);

        static Color[] colors = {custom, Color.GhostWhite, 
                                 custom, Color.GhostWhite,
                                 custom, Color.GhostWhite,
                                 custom, Color.GhostWhite,
                                 custom, Color.GhostWhite, 
                                 Color.White};
    }
}
