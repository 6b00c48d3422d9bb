/*
 * Plays a sound effect once, as soon as it is constructed, at the given volume, with pitch clamped
 * to -1..1.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace SkyDiveGame
{
    class InstantSound
    {
        public InstantSound(ref SoundEffect soundEffect, float volume, float pitch)
        {
            pitch = MathHelper.Clamp(pitch, -1.0f, 1.0f);

            //Play the sound effect, and pray!
            soundEffect.Play(volume, pitch, 0f);
        }
    }
}
