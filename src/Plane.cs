/*
 * Models a plane as a falling object whose lift starts equal to gravity, so it holds its height
 * until Crashing lowers lift. While crashing it also raises engine pitch and volume and turns
 * slightly each update. When it reaches y = 0 it crashes once: thrust stops, the engine sound
 * stops, a large explosion is added, and from then on its position is pinned to where it crashed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using SkyDiveGame.Sound;

namespace SkyDiveGame {
    class Plane : FallingObject {
        bool crashed;
        bool crashing;

        SoundEffectInstance soundInstance;

        float originalVolume;
        float originalPitch;

        SoundDistance soundDistance;

        Vector2 crashedPos;

        /// <summary>
        /// Passing gravity as lift makes gravity minus lift zero at the start.
        /// </summary>
        public Plane(Vector2 position, float mass, ref Texture2D texture)
            : base(position,Environment.gravity,mass, ref texture) {
            rectangle = GameplayScreen.planeArea;
            // The origin sits at the centre of the source rectangle; >> 1 halves each size.
            origin.X = rectangle.Width >> 1;
            origin.Y = rectangle.Height >> 1;
            scale = 1.25f;

            crashed = false;
            crashing = false;

            SoundEngine.AddSound(position, velocity, Sounds.Plane, true, out soundInstance, out
                                     originalVolume, out originalPitch, out soundDistance);

            // A quarter turn is added to the sprite rotation.
            rotation += (float)Math.PI / 2;
        }

        public override void Update(float time) {
            // The crashed guard makes this block run at most once.
            if (!crashed && position.Y >= 0) {
                crashed = true;
                crashedPos = position;
                crashing = false;
                thrust = 0;
                if (soundInstance != null)
                    soundInstance.Stop(true);
                ExplosionEngine.Add(position, ExplosionType.Large);
            }

            if (crashed) {
                velocity = Vector2.Zero;
                thrust = 0;
            } else if (crashing) {
                // Each crashing update adds 0.001 to pitch and 0.0005 to volume, clamped to [-1,
                // 1] and [0, 1].
                originalPitch = MathHelper.Clamp(originalPitch + 0.001f, -1, 1);
                originalVolume = MathHelper.Clamp(originalVolume + 0.0005f, 0, 1);
                rotation += 0.001f;
            }

            // Sound position updates stop once crashed.
            if (soundInstance != null && !crashed)
                SoundEngine.UpdateInstance(ref soundInstance, position, velocity, originalVolume,
                                           originalPitch, soundDistance);

            base.Update(time);

            // Reset after base.Update so any motion it applied is undone and the plane stays at
            // crashedPos.
            if (crashed) {
                velocity = Vector2.Zero;
                thrust = 0;
                position = crashedPos;
            }
        }

        public float Pitch {
            get { return originalPitch; }
            set { originalPitch = MathHelper.Clamp(value, -1, 1); }
        }

        public float Volume {
            get { return originalVolume; }
            set { originalVolume = MathHelper.Clamp(value, -1, 1); }
        }

        public void CreateSmokeIfAny() {
            if (crashing)
                SmokeEngine.Add(position, 0);
        }

        public void Crashing() {
            crashing = true;
            // Repeated calls compound: after n calls lift is gravity times 0.999 to the n, so the
            // net downward acceleration grows.
            lift *= 0.999f;
        }

        public bool Crashed() { return crashed; }
    }
}
