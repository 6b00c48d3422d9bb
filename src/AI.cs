/*
 * Runs a small per-frame targeting state machine for a falling combatant. A hostile target is
 * assigned from outside and checked by squared distance and a downward blind spot; the AI then
 * either latches on for melee or fires a pistol, and drops the target once it drifts beyond firing
 * range. With no engagement of its own, it can join a friendly target's fight if that friend's foe
 * is within its own firing range. Targets are stored only through the Set methods; Update reads
 * them each frame and never searches for targets itself.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework.Content;

namespace SkyDiveGame
{
    /// <summary>
    /// Paratrooper derives from this class, so friendly and hostile targets are themselves AIs
    /// whose actionState and hostileTarget are read directly here.
    /// </summary>
    class AI : FallingObject
    {
        public enum AIAction
        {
            Idle = 0,
            Inactive = 1,
            WeaponEngagedWithHostile = 2,
            MeleeEngagedWithHostile = 3,
            Unconscious = 4
        }

        //how close we are looking for people near us
        const float ScanRange = 800000f;

        //how close before we engage with the enemy
        const float FiringRange = 1600000.0f;

        //how close before we engage with the melee
        const float MeleeRange = 1000f;

        //bias for our line of sight
        const float BlindSpot = 0.78f;

        /// <summary>
        /// Updated every frame in Update before the enabled check, so the gun's own state keeps
        /// advancing even after the AI is switched off.
        /// </summary>
        protected Gun fireArm;
        protected bool AIEnabled = true;
        /// <summary>
        /// One generator is shared by all instances, so AIs built in quick succession draw
        /// successive values from one sequence rather than each seeding its own.
        /// </summary>
        private static Random random = new Random();
        protected AIAction actionState = AIAction.Idle;

        protected Paratrooper hostileTarget;
        protected Paratrooper friendlyTarget;
        protected int team;

        public AI(ContentManager content, Vector2 position, float lift, float mass, ref Texture2D texture)
            : base(position, lift, mass, ref texture)
        {
            // The first gun argument is 2.0 plus a value in [0, 1), so each AI gets a slightly
            // different value between 2 and just under 3.
            fireArm = new Gun(ref content, 2.0f + (float)random.NextDouble(), 3.0f, 5,30, GunType.Pistol, FireType.SemiAuto, "Pistol", ID);
        }

        public override void Update(float time)
        {
            fireArm.Update(time, position, velocity);

            // Only exactly zero health disables the AI; Paratrooper floors health at 0 with
            // Math.Max, so it does land on 0. Nothing in Update turns the AI back on.
            if(health == 0)
            {
                AIEnabled = false;
            }

            if (AIEnabled)
            {

            // With no hostile target the state falls back to Idle unless it is Inactive or
            // Unconscious, which leaves room for the friendly-assist check below.
            if (hostileTarget != null)
            {
                switch (actionState)
                {
                    // These states end the update here, so they also skip the friendly-assist
                    // check.
                    case AIAction.Inactive:
                    case AIAction.Unconscious:
                        {
                            return;
                        }
                    case AIAction.MeleeEngagedWithHostile:
                        break;
                    case AIAction.WeaponEngagedWithHostile:
                        {
                            // FiringRange is compared with a squared distance, so 1600000 is a
                            // radius of about 1265 units.
                            float dist = Vector2.DistanceSquared(position, hostileTarget.position);
                            if (dist > FiringRange) //hostile target has gone out of sight, so forget about it
                            {
                                hostileTarget = null;
                                actionState = AIAction.Idle;
                            }
                            else
                            {
                                    // An empty clip is reloaded instead of fired, so no shot goes
                                    // out on the frame the reload is started.
                                    if (fireArm.CurrentClip == 0)
                                        fireArm.Reload(this.position, this.velocity);
                                    else
                                        FireWeaponAtTarget();
                            }
                        }
                        break;
                    case AIAction.Idle:
                        {
                            Vector2 hostilePos = hostileTarget.position;
                            float dist;
                            // ScanRange is also squared: 800000 is about 894 units, smaller than
                            // the firing radius, so a target must come within about 894 units to
                            // be engaged but is only dropped beyond about 1265.
                            Vector2.DistanceSquared(ref position, ref hostilePos, out dist);
                            if (dist < ScanRange) //see if he's near me
                            {
                                Vector2 normal;
                                Vector2.Subtract(ref hostilePos, ref position, out normal);
                                normal.Normalize();
                                // normal is the unit vector toward the target and positive Y
                                // points down toward the ground, so normal.Y near 1 means the
                                // target is almost straight below; it counts as seen only when
                                // normal.Y < 0.78, roughly more than 39 degrees away from straight
                                // down.
                                if (normal.Y < BlindSpot) //see if I can see him(based on angle) 
                                {
                                    // MeleeRange is squared too, a distance of about 31.6 units;
                                    // inside it the AI attaches to the target instead of shooting.
                                    if (dist < MeleeRange) //decide if we have to scrap
                                    {
                                        this.Attach<Paratrooper>(ref hostileTarget);
                                        actionState = AIAction.MeleeEngagedWithHostile;
                                    }
                                    else
                                    {
                                        // The opening shot reuses the direction just normalized
                                        // instead of recomputing it.
                                        FireWeaponAtTarget(ref normal);
                                        actionState = AIAction.WeaponEngagedWithHostile;
                                    }
                                }
                                else
                                    actionState = AIAction.Idle;
                            }
                            else
                                actionState = AIAction.Idle;
                        }
                        break;
                }
            }
            else if (actionState != AIAction.Inactive && actionState != AIAction.Unconscious)
                actionState = AIAction.Idle;

            // Reached only while still Idle after the hostile check, so an engaged AI never
            // switches to helping a friend.
            if (actionState == AIAction.Idle)
            {
                if (friendlyTarget != null)
                {
                    // The friend's own state decides whether there is a fight to join; an idle or
                    // inactive friend ends the update.
                    switch (friendlyTarget.actionState)
                    {
                        case AIAction.Idle:
                        case AIAction.Inactive:
                            {
                                return;
                            }
                        case AIAction.WeaponEngagedWithHostile:
                        case AIAction.MeleeEngagedWithHostile:
                            {
                                //if your friend has a target within my range, you go forth and save him/her
                                float dist = Vector2.DistanceSquared(position, friendlyTarget.hostileTarget.position);
                                // Distance is measured from this AI to the friend's foe, not to
                                // the friend, against the same squared FiringRange.
                                if (dist < FiringRange)
                                {
                                    // Taking over the friend's target means the next frame runs
                                    // the WeaponEngagedWithHostile branch, with its range and
                                    // reload checks.
                                    hostileTarget = friendlyTarget.hostileTarget;
                                    FireWeaponAtTarget();
                                    actionState = AIAction.WeaponEngagedWithHostile; //assist my teamate
                                }
                            }
                            break;
                        case AIAction.Unconscious:
                            {
                                if (!friendlyTarget.IsChuteOpen)
                                {
                                }
                                break;
                            }
                    }
                }
            }
            }
        }

        public int Team
        {
            set { team = value; }
            get { return team; }
        }

        public AIAction ActionAI
        {
            set { actionState = value; }
            get { return actionState; }
        }

        //only these methods should be used to acquire a target, then based on an action set flag as needed
        public void SetHostileTarget<T>(ref T target) where T : Paratrooper
        {
            // Only the reference is stored; the engagement state is decided later by Update.
            hostileTarget = target;

        }
        public void GetHostileTarget(out Paratrooper target)
        {
            target = hostileTarget;
        }

        public void SetFriendlyTarget<T>(ref T target) where T : Paratrooper
        {
            friendlyTarget = target;

        }
        public void GetFriendlyTarget(out Paratrooper target)
        {
            target = friendlyTarget;
        }


        /// <summary>
        /// Recomputes the direction from current positions on every call, which is what the engaged
        /// state uses for continued fire; hostileTarget must be non-null.
        /// </summary>
        public void FireWeaponAtTarget()
        {
            Vector2 trajectory = hostileTarget.Position - this.position;
            trajectory.Normalize();
            fireArm.Fire(this.position, this.velocity, trajectory);
        }
        private void FireWeaponAtTarget(ref Vector2 direction)
        {
            fireArm.Fire(this.position, this.velocity, direction);
        }
        /// <summary>
        /// Returns quietly with no target; otherwise deals a fixed 10 damage and plays a punch
        /// sound at this position.
        /// </summary>
        protected void Melee()
        {
            if (hostileTarget == null)
                return;

            //constant amount of damage for now
            hostileTarget.Hit(10.0f);
            SoundEngine.AddSound(this.position, Vector2.Zero, Sounds.Punch, true);
        }
    }
}
