namespace SkyDiveGame
{
    /// <summary>
    /// Content folders, relative to the content root.
    /// </summary>
    static class Settings
    {
        // HUD loads FontPath + "gamefont" and GameplayScreen "Font/gamefont" from one manager.
        public static string FontPath = "Font/";
        // The HUD images sit at the content root.
        public static string ImagePath = "";
    }
}
