/*
 * Moves a 2D camera position smoothly toward a target each frame and reports how far it moved, so
 * callers can shift the scene by that amount. Update(Vector2) follows a given point and adds a
 * catch-up term when the camera lags vertically for many frames. Update(ref Environment) follows
 * the element whose index is in Follow. SetElevationMin turns on a floor for the vertical
 * position. Width and Height are stored as half the screen size, and both Update methods depend on
 * that.
 */
namespace SkyDiveGame
{
    using System;
    using Microsoft.Xna.Framework;

    class Camera
    {
        #region Fields

        /// <summary>
        /// Stays off until SetElevationMin or ElevationCapEnabled turns it on; while it is off, Y
        /// is never clamped.
        /// </summary>
        bool elevationCap = false;

        /// <summary>
        /// Number of lagging frames after which the catch-up blend in Update(Vector2) reaches 1 and
        /// Y jumps straight to the target.
        /// </summary>
        private const float maxError = 120.0f;

        private Vector2 position;
        /// <summary>
        /// Width and height hold half of the screen size because the constructor and the setters
        /// shift right by one.
        /// </summary>
        private int width;
        private int height;
        private float scale;
        private float speed;
        /// <summary>
        /// A value of -1 means nothing is followed, and Update(ref Environment) then reports zero
        /// motion.
        /// </summary>
        private int follow;
        private int elevationMin;

        /// <summary>
        /// Counts up on frames where Y lags far behind the target and down otherwise, kept within 0
        /// to maxError.
        /// </summary>
        private float error;

        #endregion

        #region Methods

        public Camera(Vector2 position, float speed, int width, int height)
        {
            // initialize camera components
            this.position = position;
            // Keeps the easing factor between 0.01 and 1, so the camera always moves and never
            // overshoots; 0 becomes 0.01 and 3 becomes 1.
            if (speed <= 0.0f)
                speed = 0.01f;
            else if (speed > 1.0f)
                speed = 1.0f;
            this.speed = speed;
            this.scale = 1.0f;
            this.follow = -1;
            this.width = width >> 1;
            this.height = height >> 1;
            this.error = 0.0f;
        }

        public void Update(Vector2 target, out Vector2 motionVector)
        {
            // target = camera target in real world
            target.X = -target.X + width;
            target.Y = -target.Y + height;

            // motionVector = translation vector
            Vector2 oldPosition = position;

            // X eases toward the target only while Y is above elevationMin, but Y always eases.
            if (position.Y > elevationMin)
                position.X = position.X * (1.0f - speed) + (target.X * speed);
            position.Y = position.Y * (1.0f - speed) + (target.Y * speed);

            // Height is already halved, so this compares the gap with a quarter of the screen
            // height.
            if (Math.Abs(position.Y - target.Y) > (height >> 1))
                error += 1.0f;
            else
                error -= 1.0f;
            error = MathHelper.Clamp(error, 0.0f, maxError);

            // After 60 lagging frames the blend is 60 / 120 = 0.5, so Y moves halfway to the
            // target on top of the normal easing.
            float blend = error / maxError;
            position.Y = position.Y * (1.0f - blend) + (target.Y * blend);

            // Lock Y-Axis to never be in positive space
            // This way the player cannot see the sky
            if (elevationCap)
                position.Y = Math.Max(elevationMin, position.Y);

            // Old minus new, so moving toward a larger Y gives a negative Y component.
            motionVector = oldPosition - position;
        }

        public void Update(ref Environment env, out Vector2 motionVector)
        {
            // An index of -1, or an index past the end of the environment, leaves the camera where
            // it is.
            if (follow == -1 || follow >= env.Count())
            {
                motionVector = Vector2.Zero;
                return;
            }

            Vector2 target = env.Element(follow).Position;
            target.X = -target.X + (width * scale);
            target.Y = -target.Y + (height * scale);

            // motionVector = translation vector
            Vector2 oldPosition = position;

            if (position.Y > elevationMin)
                position.X = position.X * (1.0f - speed) + (target.X * speed);
            position.Y = position.Y * (1.0f - speed) + (target.Y * speed);

            // Lock Y-Axis to never be in positive space
            // This way the player cannot see the sky
            if (elevationCap)
                position.Y = Math.Max(elevationMin, position.Y);

            motionVector = oldPosition - position;
        }

        public void SetElevationMin(int value)
        {
            elevationCap = true;
            // The halved height shifted left restores the full screen height, losing one for odd
            // sizes; a half height of 360 adds 720.
            elevationMin = value * Environment.gameScale + (height << 1);
        }

        #endregion

        #region Property Accessors

        public bool ElevationCapEnabled { get { return elevationCap; } set { elevationCap = value; } }

        public int ElevationMin { get { return elevationMin; } set { elevationMin = value; } }

        public Vector2 Position { get { return position; } set { position = value; } }

        public int Follow { get { return follow; } set { follow = value; } }

        /// <summary>
        /// The setter halves its input but the getter returns the stored half, so setting Width to
        /// Width halves it again.
        /// </summary>
        public int Width { get { return width; } set { width = value >> 1; } }

        public int Height { get { return height; } set { height = value >> 1; } }

        public float Scale { get { return scale; } set { scale = value; } }

        #endregion
    }
}
