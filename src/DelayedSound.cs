/*
 * Delays a sound by the time it takes to reach a listener, then applies a Doppler shift when it
 * arrives. The owner calls Update every frame with the listener's current position and velocity.
 * Each call grows a wavefront radius at 333 units per second while the volume drains at 0.05 per
 * second. Once the front passes the listener, the sound's pitch, volume and pan are set and it
 * plays once. Update disposes the instance and returns true when the owner should drop the object.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace SkyDiveGame
{
    class DelayedSound
    {
        private const float speedOfSound = 333f;
        private const float soundDecay = 0.05f;
        private Vector2 position, velocity;
        SoundEffectInstance instance;
        private float distanceTraveled, volume;
        private float pitch;
        private bool played;

        public DelayedSound(Vector2 position, Vector2 velocity, ref SoundEffect soundEffect, float volume, float pitch)
        {
            this.position = position;
            this.velocity = velocity;
            instance = soundEffect.CreateInstance();
            distanceTraveled = 0f;
            this.volume = volume;
            // Pitch is kept within the -1 to 1 range the instance accepts. Update later adds the
            // Doppler shift to this value and clamps it again.
            this.pitch = MathHelper.Clamp(pitch, -1f, 1f);
            played = false;
       }

        public bool Update(ref Vector2 listenerPosition, ref Vector2 listenerVelocity, float timeSinceLastFrame)
        {
            bool remove = false;
            if (!played && volume > 0f)
            {
                // Squared distances are compared, so no square root is needed. A listener moving
                // away can stay ahead of the front while the volume keeps draining.
                distanceTraveled += speedOfSound * timeSinceLastFrame;
                float distanceSquared = distanceTraveled * distanceTraveled, distanceToListenerSquared;
                Vector2.DistanceSquared(ref position, ref listenerPosition, out distanceToListenerSquared);
                if (distanceSquared > distanceToListenerSquared)
                {
                    float listenerSpeed, emitterSpeed;
                    // Stepping the emitter one velocity ahead shows whether it is approaching. If
                    // that point is closer, its speed counts as negative, which shrinks the
                    // denominator and raises pitch. Example: approaching at 33.3 gives 333 /
                    // 299.7, about +0.15 octave.
                    Vector2 pos = position + velocity;
                    float distance;
                    Vector2.DistanceSquared(ref pos, ref listenerPosition, out distance);
                    if (distance < distanceToListenerSquared)
                    {// Emitter moving towards listener
                        emitterSpeed = -velocity.Length();
                    }
                    else
                    {// Emitter moving away from listener
                        emitterSpeed = velocity.Length();
                    }

                    pos = listenerPosition + listenerVelocity;
                    Vector2.DistanceSquared(ref pos, ref position, out distance);
                    if (distance < distanceToListenerSquared)
                    {// Listener moving towards source
                        listenerSpeed = listenerVelocity.Length();
                    }
                    else
                    {// Listener moving away from  sound source
                        listenerSpeed = -listenerVelocity.Length();
                    }
                    // Pitch is in octaves, so the Doppler ratio shifts it by log2(ratio) and is
                    // then clamped. Example: both at rest gives a ratio of 1, so the base is kept.
                    pitch = MathHelper.Clamp(pitch + (float)Math.Log((speedOfSound + listenerSpeed) / (speedOfSound + emitterSpeed), 2), -1f, 1f);
                    played = true;
                    instance.Volume = MathHelper.Clamp(volume, 0f, 1f);
                    // Pan follows the horizontal offset measured in screen widths. Example: a
                    // source half a screen width to the right gives 0.5, and anything beyond one
                    // width is pinned to 1.
                    instance.Pan = MathHelper.Clamp((position.X - listenerPosition.X) / GameplayScreen.ScreenWidth, -1f, 1f);
                    instance.Pitch = pitch;
                    instance.Play();
                }
                if (played && volume <= 0f)
                {
                    instance.Stop(false);
                    remove = true;
                }
                volume -= soundDecay * timeSinceLastFrame;
            }
            else
            {
                // This branch is reached once the sound has played or its volume ran out first. A
                // never-played instance is already Stopped, so a sound that faded before reaching
                // the listener is removed on this call.
                if (instance.State == SoundState.Stopped)
                    remove = true;
            }
            if (remove)
                instance.Dispose();
            return remove;
        }


    }
}
