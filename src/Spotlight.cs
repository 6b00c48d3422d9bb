using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame
{
    /// <summary>
    /// Searchlight that sweeps back and forth until a target comes within range and roughly into
    /// line with the beam, then turns toward it at a limited speed.
    /// </summary>
    class Spotlight
    {
        // pivot base height off ground, height of spotlight, rotation point relative to pivot base, center of spotlight image, length of light beam
        // width of light beam

        // offset of rotation of spotlight on top of pivot base
        private static readonly Vector2 swivelOffset = new Vector2(8, 16);
        // relative origin of spotlight while rotating (x = width of sprite / 2, y = y pos of swivelOffset in spotlight sprite)
        private static readonly Vector2 swivelOrigin = new Vector2(16, 32);
        private static readonly Vector2 lightOffset = new Vector2(12, 8); // y offset of light from center of swivelOffset
        private static readonly Vector2 lightOrigin = new Vector2(32, 64); // relative origin of light while rotating (half width of sprite x, y offset of light from swivelOffset)
        private static readonly Vector2 lightScale = new Vector2(4, 200);
        
        // Bounding box constants
        private static readonly Rectangle baseRectangle = GameplayScreen.spotLightPivotArea;
        private static readonly Rectangle swivelRectangle = GameplayScreen.spotLightArea;
        private static readonly Rectangle lightRectangle = GameplayScreen.lightConeArea;
        

        // pivot base position + swivel position + sweep sine offset + light offset
        protected Vector2 position;
        Vector2 drawablePosition;

        // direction of spotlight
        protected float angle;

        // current rotation of spotlight
        protected float rotation = 0;

        // zoom levels of game's current scale - depth
        float invDepthScale;

        float depth = 0.5f;
        const float beamWidth = 4.0f;
        const float sweepRadius = 0.15f;
        const float sweepSpeed = 0.5f;
        const float turnSpeed = 9.0E-05f;
        const float angleTolerance = 0.015f;
        /// <summary>
        /// Just under Pi: a direction difference near ±Pi also starts tracking.
        /// </summary>
        const float reverseTolerance = 3.1265926f;
        const float maxRadius = 10000;
        /// <summary>
        /// Squared so range checks can use DistanceSquared and skip a square root.
        /// </summary>
        const float maxRadiusSq = maxRadius * maxRadius;

        // Contains images for different spotlight elements
        Texture2D spriteSheet;

        public enum SpotLightStatus { Unpowered, Powered, Sweeping, Tracking, Disabled }

        // Whether the spotlight is sweeping for a target or tracking onto a target
        public SpotLightStatus State
        {
            get { return state; }
            set { state = value; }
        }

        protected SpotLightStatus state;

        Color lightColor;
        bool lightsOn;

        public Spotlight(Vector2 position, float angle, float AmbientLight, ref Texture2D spriteSheet, SpotLightStatus state)
        {
            this.position = position;
            this.angle = angle;
            this.spriteSheet = spriteSheet;

            // The deeper the light sits, the less it is scaled; at depth 0.5 it draws at half the
            // game scale.
            this.invDepthScale = (1 - depth) * GameplayScreen.scale;

            // Beam brightness is the inverse of ambient light: ambient 0.8 gives 0.2 grey.
            float brightness = 1 - AmbientLight;

            lightColor = new Color(brightness, brightness, brightness);

            this.state = state;
            if (state == SpotLightStatus.Unpowered || state == SpotLightStatus.Disabled) lightsOn = false;
            else lightsOn = true;

            this.drawablePosition = new Vector2();
        }

        FallingObject target;
        public void SetTarget<T>(ref T target) where T : FallingObject
        {
            this.target = target;
        }

        public virtual void Update(float time)
        {
            switch (state)
            {
                case SpotLightStatus.Unpowered:
                    break;
                case SpotLightStatus.Powered:
                    break;
                case SpotLightStatus.Sweeping:
                    {
                        // Sweeps ±0.15 rad around a phase set by angle, so lights with different
                        // angles are out of step.
                        rotation = sweepRadius * (float)Math.Sin(time * sweepSpeed + angle);

                        if (target == null) break;

                        Vector2 targetPosition = target.Position;

                        // Targets at Y of -10000 or above are ignored; larger negative Y is upward
                        // on screen.
                        if (targetPosition.Y > -maxRadius)
                        {
                            float dSq;
                            Vector2.DistanceSquared(ref targetPosition, ref position, out dSq);

                            if (dSq < maxRadiusSq)
                            {
                                float difference = Math.Abs(CalculateDirectionDifference());

                                if (difference < angleTolerance || difference > reverseTolerance) state = SpotLightStatus.Tracking;
                            }
                        }
                        
                        break;
                    }
                case SpotLightStatus.Tracking:
                    {
                        if (target == null)
                        {
                            state = SpotLightStatus.Sweeping;
                            break;
                        }

                        Vector2 targetPosition = target.Position;

                        float dSq;
                        Vector2.DistanceSquared(ref  targetPosition, ref position, out dSq);

                        if (dSq > maxRadiusSq)
                        {
                            state = SpotLightStatus.Sweeping;
                            break;
                        }

                        float difference = CalculateDirectionDifference();

                        // Limits the turn per update to turnSpeed times time, so the beam eases
                        // onto the target rather than snapping.
                        float maxTurn = turnSpeed * time;

                        difference = MathHelper.Clamp(difference, -maxTurn, maxTurn);

                        rotation += difference;

                        break;
                    }
                case SpotLightStatus.Disabled:
                    break;
            }

            drawablePosition.X = position.X + lightOffset.X;
            drawablePosition.Y = position.Y + lightOffset.Y;
        }

        // Determines how the new rotation should be applied based on where the target is
        private float CalculateDirectionDifference()
        {
            Vector2 targetPosition = target.Position;

            float x = targetPosition.X - position.X;
            // Y is negated because screen Y grows downward. Atan2(x, y) gives 0 for a target
            // straight up, matching the sprite's zero rotation.
            float y = -targetPosition.Y + position.Y;

            float targetRotation = (float)Math.Atan2(x, y);
            return WrapAngle(targetRotation - rotation);
        }

        // Sets rotation to be between -PI and PI (-180 to 180 degrees)
        float WrapAngle(float radians)
        {
            // A single correction only; inputs more than 3π from zero stay out of range.
            if (radians < -MathHelper.Pi)
                radians += MathHelper.TwoPi;
            else if (radians > MathHelper.Pi)
                radians -= MathHelper.TwoPi;
            return radians;
        }

        // Draws the base and swivel pieces of the spotlight
        public void DrawBase(ref Vector2 offset, ref SpriteBatch spriteBatch)
        {
            Vector2 basePosition = position + offset;

            // Position is scaled after adding the camera offset, which gives the depth parallax.
            Vector2 relativePosition = basePosition * invDepthScale;

            spriteBatch.Draw(spriteSheet, relativePosition, GameplayScreen.spotLightPivotArea, Color.White, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, depth);

            relativePosition = (basePosition + swivelOffset) * invDepthScale;
            
            spriteBatch.Draw(spriteSheet, relativePosition, GameplayScreen.spotLightArea, Color.White, rotation, swivelOrigin, 0.5f, SpriteEffects.None, depth);
        }

        // Draws the light beam of the spotlight
        public void DrawLight(ref Vector2 offset, ref SpriteBatch spriteBatch)
        {
            if (lightsOn)
            {
                Vector2 relativePosition = (drawablePosition + offset) * invDepthScale;

                spriteBatch.Draw(spriteSheet, relativePosition, GameplayScreen.lightConeArea, lightColor, rotation, lightOrigin, lightScale, SpriteEffects.None, depth);
            }
        }
    }
}
