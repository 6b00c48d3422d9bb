/*
 * Four distance categories for sounds, from Short to VeryLong.
 */
namespace SkyDiveGame.Sound
{
    public enum SoundDistance
    {
        Short,
        Medium,
        Long,
        VeryLong,
    }       
}
