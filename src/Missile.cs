/*
 * Simulates a guided missile as a point mass under thrust, gravity and quadratic drag, steered by
 * a small state machine. A missile starts Ready or Launched. SetTarget moves a Launched missile to
 * Climbing, or to Seeking if it is already above 5000 units of height, and Climbing switches to
 * Seeking once it rises past that height. While Seeking, each Update either switches to Exploding
 * on proximity or turns toward the target before the physics step. Height is -position.Y, so a
 * missile whose Y turns positive also becomes Exploding. TTL counts physics steps, and Alive turns
 * false when it runs out.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame
{
    class Missile
    {
        private static readonly Vector2 power = new Vector2(250000.5f, 250000.5f);
        private const float deadZone = 0.05f;
        private const float accDeadZone = 0.01f;
        private const float turnSpeed = 6f;
        private const float fineTurnSpeed = 3f;
        private const float minHeight = 5000f;
        private const float minRadiusSq = 5000f;
        private const float generousRadiusSq = 20000f;
        private const float missileScale = 0.5f;
        private static float missileDepth = 0.499f;
        
        private static readonly Vector2 downForce = new Vector2(0f, 100 * Environment.trueGravity); // Force level = mass * gravity

        private const float airDensity = 1.24f;
        private const float dragCoeff = 0.02f;
        private const float dragArea = 0.4f;
        /// <summary>
        /// The drag constant is folded to -0.5 * 1.24 * 0.02 * 0.4 = -0.00496. Multiplied by speed
        /// squared along the velocity, it gives a force opposing motion.
        /// </summary>
        private const float dragForceConstants = -0.5f * airDensity * dragCoeff * dragArea;
        private const float mass = 100f;

        private Vector2 position;
        private Vector2 prevPosition;
        private Vector2 direction;
        private Vector2 velocity;
        private Vector2 acceleration;
        private float angle;
        private MissileState state;
        private FallingObject target;
        private float invDepthScale;

        private float thrust;

        private int TTL;

        bool accurateMissile = false;
        public void SetToAccurate() { accurateMissile = true; }

        public Missile(Vector2 position, Vector2 velocity, Vector2 direction, bool launched)
        {
            this.position = position;
            // A zero direction defaults to (0, -1), straight up. That gives an angle of pi, since
            // sin pi = 0 and cos pi = -1.
            if (direction == Vector2.Zero)
                direction = new Vector2(0, -1);
            else
                direction.Normalize();

            this.direction = direction;
            this.velocity = velocity;
            acceleration = Vector2.Zero;

            // The same (sin, cos) convention as DirectionFromAngle, so the first turn starts from
            // the launch heading.
            angle = (float)Math.Atan2(direction.X, direction.Y);
            if (launched)
                state = MissileState.Launched;
            else
                state = MissileState.Ready;

            // Draw multiplies both position and sprite size by this factor, which is 0.501 times
            // GameplayScreen.scale.
            float invDepth = (1 - missileDepth);
            invDepthScale = invDepth * GameplayScreen.scale;
            TTL = MissileEngine.TTL;

            thrust = 1.0f;
        }

        public void Launch()
        {
            if (state == MissileState.Ready)
                state = MissileState.Launched;
        }

        public bool Alive { get { return TTL > 0; } }
        public Vector2 Position { get { return position; } }
        public Vector2 PreviousPosition { get { return prevPosition; } }

        public MissileState MissileState { get { return state; } }

        public void SetTarget(ref FallingObject target)
        {
            // A null target is ignored and the state is left unchanged. Only a Launched missile
            // changes state here; in every other state the missile just takes the new target.
            if (target == null)
                return;

            this.target = target;

            switch (state)
            {
                case MissileState.Ready:
                    break;
                case MissileState.Launched:
                    if (-position.Y > minHeight)
                        state = MissileState.Seeking;
                    else
                        state = MissileState.Climbing;
                    break;
                case MissileState.Climbing:
                    break;
                case MissileState.Seeking:
                    break;
                case MissileState.Exploding:
                    break;
            }
        }

        public void Update(float elapsedTime)
        {
            switch (state)
            {
                case MissileState.Ready:
                    break;
                case MissileState.Launched:
                    UpdateFlightKinematics(elapsedTime);
                    break;
                case MissileState.Climbing:
            {
                    UpdateFlightKinematics(elapsedTime);
                    if (-position.Y > minHeight)
                        state = MissileState.Seeking;
                break;
                }
                case MissileState.Seeking:
                {
                    if (target == null)
                        state = MissileState.Launched;
                    else
                    {

                        // On a hit, the break leaves the switch before the physics step, so the
                        // missile does not move in the frame it becomes Exploding.
                        if (ProximityCheck())
                        {
                            state = MissileState.Exploding;
                            break;
                        }
                        else
                        {
                            CalculateDirection(elapsedTime);
                        }
                    }
                    UpdateFlightKinematics(elapsedTime);
                    break;
                }
                case MissileState.Exploding:
                    break;
            }
        }

        private bool ProximityCheck()
        {
            Vector2 targetPos = target.Position;
            float distanceSquared;
            Vector2.DistanceSquared(ref targetPos, ref position, out distanceSquared);
            // These are squared radii: 20000 is about 141 units for an accurate missile, and 5000
            // is about 71 otherwise.
            if (accurateMissile)
                return distanceSquared < generousRadiusSq;
            return distanceSquared < minRadiusSq;
        }

        private void CalculateDirection(float time)
        {
            Vector2 targetPos = target.Position;
            Vector2 dir = targetPos - position;

            // The 2D cross product is taken before normalizing, so its size grows with distance,
            // and the dead zones compare distance times the sine of the heading error. Its sign
            // tells which side the target lies on.
            float cross = (direction.X * dir.Y) - (direction.Y * dir.X);
            dir.Normalize();
            // Thrust follows alignment: 1 when heading straight at the target, 0.5 at right angles
            // and 0 when facing away. Squaring gives non-accurate missiles only 0.25 at right
            // angles.
            thrust = (Vector2.Dot(dir, direction) + 1.0f) * 0.5f;
            if (!accurateMissile)
                thrust *= thrust;
            // With direction = (sin a, cos a), lowering the angle turns the heading toward the
            // positive-cross side, so each branch turns toward the target at 6 radians per second.
            if (cross > deadZone)
            {
                angle -= turnSpeed * time;
                DirectionFromAngle();
            }
            else if (cross < -deadZone)
            {
                angle += turnSpeed * time;
                DirectionFromAngle();
            }
            else if (accurateMissile)
            {
                if (cross > accDeadZone)
                {
                    angle -= fineTurnSpeed * time;
                    DirectionFromAngle();
                }
                else if (cross < -accDeadZone)
                {
                    angle += fineTurnSpeed * time;
                    DirectionFromAngle();
                }
            }
        }

        /// <summary>
        /// Direction is rebuilt as (sin, cos), the convention the constructor's angle uses.
        /// </summary>
        private void DirectionFromAngle()
        {
            direction.X = (float)Math.Sin(angle);
            direction.Y = (float)Math.Cos(angle);
            direction.Normalize();
        }

        public void Draw(ref Texture2D texture, ref Vector2 origin, ref SpriteBatch spriteBatch, ref Vector2 offset)
        {
            Vector2 scaledPosition = (position + offset) * invDepthScale;
            spriteBatch.Draw(texture, scaledPosition, new Rectangle?(GameplayScreen.missileArea), Color.White,
                                   MathHelper.Pi + angle, origin, invDepthScale * missileScale,
                                   SpriteEffects.None, missileDepth);
        }

        private void UpdateFlightKinematics(float time)
        {
            prevPosition = position;

            // Drag is skipped at zero velocity, because normalizing a zero vector would give NaN.
            Vector2 drag = velocity == Vector2.Zero ? Vector2.Zero : dragForceConstants * Vector2.Dot(velocity, velocity) 
                * Vector2.Normalize(velocity);

            // Power is multiplied per component with the unit heading. Example: full thrust
            // straight up adds -250000.5 / 100, about -2500, to acceleration.Y, against the
            // downward gravity term.
            Vector2 thrustForce = thrust * (power * direction);
            Vector2 netForce = drag + downForce + thrustForce;
            acceleration.Y = netForce.Y / mass;
            acceleration.X = netForce.X / mass;

            // Velocity is updated before position, so the position step already uses this frame's
            // new velocity.
            velocity.X += acceleration.X * time;
            velocity.Y += acceleration.Y * time;

            position.X += velocity.X * time;
            position.Y += velocity.Y * time;

            if (position.Y > 0f)
            {
                state = MissileState.Exploding;
            }

            // Only physics steps use up TTL, so a Ready or Exploding missile does not age.
            TTL--;
        }
    }
}
