/*
 * Holds two static conversions: feet to pixels at 1.5 per foot, and per-second speeds to per-frame
 * at 60 frames.
 */
namespace SkyDiveGame
{
    class Conversion
    {
        // Converts feet to texels
        public static float FeetToPixels(float feet)
        {
            return feet * 1.5f;
        }

        public static float FtpsecondToFtpframe(float fps)
        {
            return fps / 60;
        }
    }

    class Vibration
    {

    }
}
