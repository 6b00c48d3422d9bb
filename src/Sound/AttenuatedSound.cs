using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace SkyDiveGame.Sound
{
    class AttenuatedSound
    {
        /// <summary>
        /// Not used in the shown code; velocity arguments are also ignored.
        /// </summary>
        private const float speedOfSound = 333f;
        private const float soundDecay = 0.05f;
        //Max length with no volume is sound type
        //In Meters
        private const float maxShortRadius = 1500f;
        private const float maxMediumRadius = 5000f;//5km
        private const float maxLongRadius = 15000f;//15km
        private const float maxVeryLongRadius = 50000f;//50km
        //squared we dont square root both can tell enough, no additional function calls
        private const float maxShortSqRad = maxShortRadius * maxShortRadius;
        private const float maxMediumSqRad = maxMediumRadius * maxMediumRadius;
        private const float maxLongSqRad = maxLongRadius * maxLongRadius;
        private const float maxVeryLongSqRad = maxVeryLongRadius * maxVeryLongRadius;
        /// <summary>
        /// Pan spans half a screen width each way: a source 480 units right gives a pan of 0.5, and
        /// 960 or more gives full right.
        /// </summary>
        private const float ScreenWidth = 1920f;
        private const float ScreenHalfWidth = ScreenWidth * 0.5f;
        
        /// <summary>
        /// Attenuates the sound based on the listener and distance source.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="velocity">The velocity.</param>
        /// <param name="listenerPosition">The listener position.</param>
        /// <param name="listenerVelocity">The listener velocity.</param>
        /// <param name="soundEffect">The sound effect (not-instance).</param>
        /// <param name="volume">The volume.</param>
        /// <param name="pitch">The pitch.</param>
        /// <param name="looped">if set to <c>true</c> [looped].</param>
        /// <param name="soundDistance">The sound distance. Short = 1.5km, Medium = 5km, Long =15km, VeryLong = 50km.</param>
        /// <param name="instance">The instance.</param>
        public static void CreateSound(Vector2 position, Vector2 velocity, Vector2 listenerPosition, Vector2 listenerVelocity, ref SoundEffect soundEffect, float volume, float pitch, bool looped, SoundDistance soundDistance, out SoundEffectInstance instance)
        {
            //Obtain the distance squared;
            float distance;
            Vector2.DistanceSquared(ref position, ref listenerPosition, out distance);
            //Check source radius and maximum length
            float maxRadiusSquared, maxRadius;
            //Obtain radius based on sound type
            switch (soundDistance)
            {
                case SoundDistance.Short:
                    maxRadius = maxShortRadius;
                    maxRadiusSquared = maxShortSqRad;
                    break;
                case SoundDistance.Medium:
                    maxRadius = maxMediumRadius;
                    maxRadiusSquared = maxMediumSqRad;
                    break;
                case SoundDistance.Long:
                    maxRadius = maxLongRadius;
                    maxRadiusSquared = maxLongSqRad;
                    break;
                case SoundDistance.VeryLong:
                    maxRadius = maxVeryLongRadius;
                    maxRadiusSquared = maxVeryLongSqRad;
                    break;
                    //shouldnt give above way
                default:
                    // With an unknown distance type the radius is 0, so any nonzero distance
                    // counts as out of range.
                    maxRadius = 0;
                    maxRadiusSquared = 0;
                    break;
            }
            //Exceeds sphere radius
            if (distance > maxRadiusSquared)
            {                
                //Supress sound if it is looped
                if (looped)
                {
                    instance = soundEffect.CreateInstance();
                    instance.Volume = 0f; //Mute
                    instance.Pitch = 0f;
                    instance.Pan = 0f;//Perfectly positioned in the middle
                    instance.IsLooped = looped;
                    instance.Play();
                }
                else
                {
                    instance = null;
                }

            }
            //If it does not, create a sound instance, attenuate and pan it
            else
            {
                //Calculate actual distance to sound
                float realDistance = (float)Math.Sqrt(distance);
                //Attenuated volume knowing radius and volume at source
                float attenuatedVolume = volume * (1f - realDistance/maxRadius);
                //Height is not taken into account, should not make difference
                //Distance in X axis to screen x-axis, 1920 pixels;
                float panning = MathHelper.Clamp((position.X - listenerPosition.X) / ScreenHalfWidth, -1f, 1f);
                //Create instance
                instance = soundEffect.CreateInstance();
                // Volume is clamped to the 0 to 1 range that SoundEffectInstance accepts.
                instance.Volume = MathHelper.Clamp(attenuatedVolume, 0f, 1f);
                instance.Pitch = pitch;
                instance.Pan = panning;
                instance.IsLooped = looped;
                instance.Play();
            }
        }

        /// <summary>
        /// Updates the sound based on its position, the listener position and distance source.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="velocity">The velocity.</param>
        /// <param name="listenerPosition">The listener position.</param>
        /// <param name="listenerVelocity">The listener velocity.</param>
        /// <param name="volume">The volume.</param>
        /// <param name="pitch">The pitch.</param>
        /// <param name="soundDistance">The sound distance. Short = 1.5km, Medium = 5km, Long =15km, VeryLong = 50km.</param>
        /// <param name="instance">The instance.</param>
        public static void UpdateSound(Vector2 position, Vector2 velocity, Vector2 listenerPosition, Vector2 listenerVelocity, float volume, float pitch, SoundDistance soundDistance, ref SoundEffectInstance instance)
        {
            //Obtain the distance squared;
            float distance;
            Vector2.DistanceSquared(ref position, ref listenerPosition, out distance);
            //Check source radius and maximum length
            float maxRadiusSquared, maxRadius;
            //Obtain radius based on sound type
            switch (soundDistance)
            {
                case SoundDistance.Short:
                    maxRadius = maxShortRadius;
                    maxRadiusSquared = maxShortSqRad;
                    break;
                case SoundDistance.Medium:
                    maxRadius = maxMediumRadius;
                    maxRadiusSquared = maxMediumSqRad;
                    break;
                case SoundDistance.Long:
                    maxRadius = maxLongRadius;
                    maxRadiusSquared = maxLongSqRad;
                    break;
                case SoundDistance.VeryLong:
                    maxRadius = maxVeryLongRadius;
                    maxRadiusSquared = maxVeryLongSqRad;
                    break;
                //shouldnt give above way
                default:
                    // Radius 1 rather than 0 keeps the division below from being by zero for an
                    // unknown type.
                    maxRadius = 1;
                    maxRadiusSquared = 1;
                    break;
            }
            //Exceeds sphere radius
            if (distance > maxRadiusSquared)
            {
                //Mute instance
                instance.Volume = 0f;
            }
            //If it does not, attenuate and pan it
            else
            {
                //Calculate actual distance to sound
                float realDistance = (float)Math.Sqrt(distance);
                //Attenuated volume knowing radius and volume at source
                float attenuatedVolume = volume * (1f - realDistance / maxRadius);
                //Height is not taken into account, should not make difference
                //Distance in X axis to screen x-axis, 1920 pixels;
                float panning = MathHelper.Clamp((position.X - listenerPosition.X) / ScreenHalfWidth, -1f, 1f);
                instance.Volume = MathHelper.Clamp(attenuatedVolume, 0f, 1f);
                instance.Pitch = pitch;
                instance.Pan = panning;
            }
        }

    }
}//End of namespace
