/*
 * Declares an empty class holding only a parameterless constructor.
 */
namespace SkyDiveGame.Screens.Missions
{
    class Intro
    {
        public Intro()
        {
        }
    }
}
