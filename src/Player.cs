/*
 * Drives the player's paratrooper from controller input on top of the Paratrooper base. The
 * constructor registers a control reader with the game, builds a loadout from the profile's gun
 * choice and item slots, and creates the HUD and vibration helpers. Each Update records peak fall
 * speed and g, and applies input while health remains. It then refreshes vibration and the HUD,
 * runs the physics step, updates the g-force effect and finally advances the melee state machine.
 * Other code supplies the melee target through SetMeleeTarget and reads the counters for
 * statistics.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SkyDiveGame.Text;

namespace SkyDiveGame
{
    class Player : Paratrooper
    {
        int deathFrame;

        const float interpolationFactor = 0.1f;

        Game game;
        private VibrationEngine vibe;
        private float timeSinceLastUse;
        private float useRate;
        private ControlState control;
        private AvailableActions availableActions;
        private HUD hud;
        private MeleeState meleeState;
        private GamepadVisuals gamepadVisual;

        /// <summary>
        /// The state is NoTarget until SetMeleeTarget marks a target as close. A grab moves Close
        /// to Seeking, which attaches on the next Update. Eliminated clears the target one frame
        /// after a chute is cut.
        /// </summary>
        public enum MeleeState { NoTarget, TargetClose, TargetSeeking, TargetAttached, TargetEliminated };

        int chutesCut = 0;
        int meleeFightsWon = 0;
        int punchesThrown = 0;
        int bulletShots = 0;
        int bulletHits = 0;
        int bulletKills = 0;
        int friendlyChutesPulled = 0;


        float horizontalLerp = 0; // Used to tween control direction.

        Paratrooper meleeTarget = null;

        float gforceEffect = 0f;
        
        private float highestVelocity = 0;
        private float highestGForce = 0;

        public Player(Game game, Vector2 position, Vector2 speed, float mass, ref Texture2D spriteSheet, 
            ref Texture2D forceFieldTexture, ref ContentManager content) : base (ref content, position, speed, mass, ref spriteSheet, ref forceFieldTexture)
        {
            this.game = game;
            control = new ControlState(game);

            // Registered with game.Components so the framework drives it along with the other
            // components.
            game.Components.Add(control);

            deathFrame = 0;
            vibe = new VibrationEngine();

            maxHealth = 100;
            loadOut = new Loadout(4);
            hud = new HUD(ref content, this);

            // The gun comes from the profile's gun slot, and a value outside the three listed
            // types throws.
            GunType gunID = (GunType)GameStateManagementGame.PlayerOneID.GunSlot;
            switch (gunID)
            {
                case GunType.Pistol:
                    fireArm = new Gun(ref content, GameStateManagementGame.PlayerOneID.PistolFireRate,
                                                   GameStateManagementGame.PlayerOneID.PistolReloadRate,
                                                   GameStateManagementGame.PlayerOneID.PistolDamage,
                                                   GameStateManagementGame.PlayerOneID.PistolClipCapacity,
                                                   GunType.Pistol,
                                                   (FireType)GameStateManagementGame.PlayerOneID.PistolFireType,
                                                   "Glock 17",
                                                   ID);
                    break;
                case GunType.Rifle:
                    fireArm = new Gun(ref content, GameStateManagementGame.PlayerOneID.RifleFireRate,
                                                   GameStateManagementGame.PlayerOneID.RifleReloadRate,
                                                   GameStateManagementGame.PlayerOneID.RifleDamage,
                                                   GameStateManagementGame.PlayerOneID.RifleClipCapacity,
                                                   GunType.Rifle,
                                                   (FireType)GameStateManagementGame.PlayerOneID.RifleFireType,
                                                   "Barrett M95",
                                                   ID);
                    break;
                case GunType.SubMachine:
                    fireArm = new Gun(ref content, GameStateManagementGame.PlayerOneID.SubmachineFireRate,
                                                   GameStateManagementGame.PlayerOneID.SubmachineReloadRate,
                                                   GameStateManagementGame.PlayerOneID.SubmachineDamage,
                                                   GameStateManagementGame.PlayerOneID.SubmachineClipCapacity,
                                                   GunType.SubMachine,
                                                   (FireType)GameStateManagementGame.PlayerOneID.SubmachineFireType,
                                                   "H&K MP5",
                                                   ID);
                    break;
                default:
                    throw new Exception("Not a real gun");
            }

            ItemId slotOneID = (ItemId)GameStateManagementGame.PlayerOneID.SlotOne;
            ItemId slotTwoID = (ItemId)GameStateManagementGame.PlayerOneID.SlotTwo;
            ItemId slotThreeID = (ItemId)GameStateManagementGame.PlayerOneID.SlotThree;

            // The firearm is added first, and each non-empty profile slot then adds one item.
            loadOut.Add(fireArm);
            if (slotOneID != ItemId.empty)
                loadOut.Add(new Item(slotOneID));

            if (slotTwoID != ItemId.empty)
                loadOut.Add(new Item(slotTwoID));

            if (slotThreeID != ItemId.empty)
                loadOut.Add(new Item(slotThreeID));


            // Both values start at 0.2 s. Because the test is strict, the first item use waits
            // until at least one frame's time has been added.
            timeSinceLastUse = useRate = 0.2f;

            gamepadVisual = new GamepadVisuals(ref content);

            meleeTarget = null;
            meleeState = MeleeState.NoTarget;

            availableActions = new AvailableActions();
        }

        bool useLastLevelDrag = false;
        public void UseLastLevelDrag()
        {
            useLastLevelDrag = true;
        }

        public void SetHUDAltitude(float alt)
        {
            hud.SetAltitude(alt);
        }

        public float GForceEffect { get { return gforceEffect; } }
        public float HighestVelocity { get { return highestVelocity; } }
        public float HighestGForce { get { return highestGForce; } }

        float gforceRecovery = 0.01f;
        bool chuteUsed = false;
        public override void Update(float time)
        {
            // Only the vertical component of velocity is tracked here.
            if (velocity.Y > highestVelocity)
                highestVelocity = velocity.Y;

            // This uses the acceleration left by the previous physics step, since the physics runs
            // later in this method.
            float gforces = acceleration.Y / Environment.trueGravity;
            if (Math.Abs(gforces) > highestGForce)
                highestGForce = Math.Abs(gforces);

            Vector2 oldPosition = this.position;

            if (TotalHealth > 0)
            {
                // Chute Control
                if (control.IsPullOrCutChute() && !diving)
                {
                    // chuteUsed is never cleared here, so a second opening is refused. Any later
                    // press while not diving calls CutChute, even when no chute is open.
                    if (!IsChuteOpen && !chuteUsed)
                    {
                        OpenChute();
                        chuteUsed = true;
                        vibe.AddTemp(new Vector2(0.4f, 0.4f)); 
                    }
                    else
                    {
                        CutChute();
                    }
                }

                // Parachute control
                if (control.IsDown() && !diving && !IsChuteOpen)
                {
                    // Holding down dives only while the chute is closed, and releasing it returns
                    // to flat fall.
                    Dive();
                }
                else if (!control.IsDown() && diving)
                {
                    FlatFall();
                }

                // Holding up switches Freefall and Parachute to their Extra variants, and letting
                // go switches back.
                switch (fallState)
                {
                    case FallingState.Diving:
                        break;
                    case FallingState.Freefall:
                        if (control.IsUp())
                            SetDiveState(FallingState.FreefallExtra);
                        break;
                    case FallingState.FreefallExtra:
                        if (!control.IsUp())
                            SetDiveState(FallingState.Freefall);
                        break;
                    case FallingState.Parachute:
                        if (control.IsUp())
                            SetDiveState(FallingState.ParachuteExtra);
                        break;
                    case FallingState.ParachuteExtra:
                        if (!control.IsUp())
                            SetDiveState(FallingState.Parachute);
                        break;
                }

                float horizontal = control.HorizontalMovement();

                // Tilt is 0.2 per unit of stick, so full right gives 0.2. It is mirrored to -0.2
                // under a chute or while diving.
                diveAnimation.Rotation = (0.2f * horizontal);

                switch (fallState)
                {
                    case FallingState.Parachute:
                    case FallingState.ParachuteExtra:
                    case FallingState.Diving:
                        diveAnimation.Rotation *= -1;
                        break;
                    default:
                        break;
                }


                // The nudge is 0.1 per Update call and is not scaled by time.
                velocity.X += (interpolationFactor * control.HorizontalMovement());

                //Inventory control
                if (control.IsItemNext())
                {
                    // Next wins if both inputs are seen in the same frame.
                    loadOut.Next();
                }
                else if (control.IsItemPrev())
                {
                    loadOut.Prev();
                }

                // Bullet control
                if (loadOut.ActiveItem == fireArm && fallState != FallingState.Diving)
                {
                    // Firing needs the gun selected outside a dive and checks the shared timer,
                    // but only item use resets that timer. A shot counts and vibrates only when
                    // Fire reports one.
                    if (control.IsShoot(fireArm.FireType) && timeSinceLastUse > useRate)
                    {
                        Vector2 reticle;
                        control.Aim(out reticle);

                        if (fireArm.Fire(this.position, this.velocity, reticle))
                        {
                            bulletShots++;
                            vibe.AddTemp(new Vector2(0.2f, 0.7f));
                        }
                    }

                    if (control.IsReload())
                    {
                        // Reload runs without any timer check whenever the gun is selected outside
                        // a dive.
                        fireArm.Reload(this.position, this.velocity);
                    }
                }
                // V Health/Boost/Field
                else if (loadOut.ActiveItem.CarryType == CarryType.Item)
                {
                    if (control.IsAction() && timeSinceLastUse > useRate)
                    {
                        Use(loadOut.UseActive());
                        timeSinceLastUse = 0.0f;
                    }
                }
                // The use timer advances only while health remains.
                timeSinceLastUse += time;
            }

            vibe.Update();

            // deathFrame counts up to 4 frames spent with the chute closed and Y exactly 400.
            if (!chuteIsOpen && position.Y == 400f && deathFrame < 4)
                deathFrame++;

            Vector2 dir;
            control.Aim(out dir);
            // The HUD gets the aim direction and the position every frame, even after health runs
            // out.
            hud.ReticleDir = dir;
            hud.PlayerPos = position;
            hud.Update(time);

            // LastLevelUpdate stands in for the base physics step once UseLastLevelDrag has been
            // called.
            if (useLastLevelDrag)
                LastLevelUpdate(time);
            else
                base.Update(time);




            // G-force effect
            float scaledGForce = gforces;
            // Example: 4 g gives scaledGForce 0.2, which adds 0.04 per second, while recovery drains
            // 0.01 per second and grows by 0.01 per second.
            scaledGForce *= 0.05f;
            // A new peak above the current effect resets recovery to its slowest rate, 0.01.
            if (scaledGForce > gforceEffect)
                gforceRecovery = 0.01f;
            // Squaring means negative g builds the effect as strongly as positive g.
            gforceEffect += (scaledGForce * scaledGForce) * time;
            gforceEffect -= gforceRecovery * time;
            gforceRecovery += 0.01f * time;

            // Recovery is capped at 1 per second, and the effect never drops below 0.
            gforceRecovery = Math.Min(gforceRecovery, 1.0f);
            gforceEffect = Math.Max(0f, gforceEffect);



            // Melee
            if (meleeTarget != null && meleeTarget.TotalHealth == 0)
            {
                // A target at exactly zero health is released before the state machine runs.
                this.Detach(ref meleeTarget);
                meleeTarget = null;
                meleeState = MeleeState.NoTarget;
            }

            if (this.TotalHealth > 0)
            {
                {
                    // While attached, a grab releases before the switch runs, so the switch sees
                    // NoTarget this frame and meleeTarget is kept.
                    if (attached && control.IsGrab())
                    {
                        meleeState = MeleeState.NoTarget;
                        this.Detach(ref meleeTarget);
                    }

                    switch (meleeState)
                    {
                        #region NoTarget
                        case MeleeState.NoTarget:
                            break;
                        #endregion
                        #region TargetClose
                        case MeleeState.TargetClose:
                            // Cutting the target's chute scores 5 XP, but a grab in the same frame
                            // still overrides Eliminated with Seeking.
                            if (control.IsCutOtherChute() && meleeTarget.IsChuteOpen)
                            {
                                meleeTarget.CutChute();
                                meleeState = MeleeState.TargetEliminated;
                                AddExperience(5);
                                chutesCut++;
                            }

                            if (control.IsGrab())
                                meleeState = MeleeState.TargetSeeking;

                            if (control.IsMelee())
                            {
                                // A punch does 10 damage for 1 XP and plays a punch sound at the
                                // player's position.
                                meleeTarget.Hit(10f);
                                AddExperience(1);
                                SoundEngine.AddSound(position, Vector2.Zero, Sounds.Punch, true);
                                punchesThrown++;
                            }
                            break;
                        #endregion
                        #region TargetAttached
                        case MeleeState.TargetAttached:
                            if (control.IsMelee())
                            {
                                meleeTarget.Hit(10f);
                                AddExperience(1);
                                SoundEngine.AddSound(position, Vector2.Zero, Sounds.Punch, true);
                                punchesThrown++;
                            }

                            if (control.IsGrab()) {
                                // A grab lets go of the target but keeps it, returning the state
                                // to TargetClose.
                                this.Detach(ref meleeTarget);
                                meleeState = MeleeState.TargetClose;
                            }
                            if (control.IsPullOtherChute()) {
                                // XP and the friendly count rise only when the target's chute was
                                // closed, but OpenChute is called either way.
                                if (!meleeTarget.IsChuteOpen)
                                {
                                    friendlyChutesPulled++;
                                    AddExperience(3);
                                }
                                meleeTarget.OpenChute();
                            }

                            if (meleeTarget.TotalHealth <= 0f) {
                                // A defeated attached target scores 10 XP and one won fight.
                                this.Detach(ref meleeTarget);
                                meleeState = MeleeState.NoTarget;
                                meleeFightsWon++;
                                AddExperience(10);
                            }
                            break;
                        #endregion
                        #region TargetEliminated
                        case MeleeState.TargetEliminated:
                            // Eliminated only clears the target, one Update after the cut.
                            meleeTarget = null;
                            meleeState = MeleeState.NoTarget;
                            break;
                        #endregion
                        #region SeekingTarget
                        case MeleeState.TargetSeeking:
                            {
                                // The player jumps a quarter of the way from its pre-physics
                                // position toward the target, replacing this frame's physics
                                // result. Example: from (0, 0) toward (100, 40), the player lands
                                // at (25, 10).
                                Vector2 copyPos = meleeTarget.Position;
                                Vector2.Lerp(ref oldPosition, ref copyPos, 0.25f, out position);
                                meleeState = MeleeState.TargetAttached;
                                this.Attach(ref meleeTarget);
                            }
                            break;
                        #endregion
                }
                }
            }
        }

        public void AddExperience(int experience)
        {
            // Adds the amount to the profile total and shows it as floating text, such as "+5".
            GameStateManagementGame.PlayerOneID.XP += experience;
            TextEngine.Add("+" + experience, TextModuleID.Experience);
        }

        protected override void Use(Item item)
        {
            // Boost amounts and durations add to what is left, so repeated uses stack. Item IDs
            // not listed here do nothing.
            switch (item.ItemID)
            {
                case ItemId.healthPack:
                    BaseHealth += GameStateManagementGame.PlayerOneID.HealthPack;
                    TextEngine.Add("Health pack used", TextModuleID.Experience);
                    break;
                case ItemId.healthBoost:
                    healthBoost += GameStateManagementGame.PlayerOneID.HealthBoost;
                    healthBoostTTL += GameStateManagementGame.PlayerOneID.HealthBoostTTL;
                    TextEngine.Add("Health boost used", TextModuleID.Experience);
                    break;
                case ItemId.forceField:
                    forceFieldTTL += GameStateManagementGame.PlayerOneID.ForcefieldTTL;
                    TextEngine.Add("Force field used", TextModuleID.Experience);
                    break;
            }

        }

        public override void Draw(ref Vector2 offset, ref SpriteBatch sb)
        {
            base.Draw(ref offset, ref sb);
        }

        public void DrawHUD(ref Vector2 offset, ref SpriteBatch spriteBatch)
        {
            hud.Draw(ref offset, ref spriteBatch);
        }

        public void SetMeleeTarget(ref Paratrooper target)
        {
            meleeTarget = target;

            // A new target replaces the old one, but an attached or seeking state is kept, so an
            // ongoing grab continues.
            if (meleeState != MeleeState.TargetAttached && meleeState != MeleeState.TargetSeeking)
            {
                meleeState = MeleeState.TargetClose;
            }
        }

        public MeleeState GetMeleeState()
        {
            return meleeState;
        }

        public void SetMeleeState(MeleeState meleeState)
        {
            this.meleeState = meleeState;
        }

        public void GetControlState(out ControlState control)
        {
            control = this.control;
        }

        public void ResetMeleeTarget()
        {
            meleeTarget = null;
            meleeState = MeleeState.NoTarget;
        }

        /// <summary>
        /// These statistics getters return the int counters as float. The int overloads of
        /// BulletHits and BulletKills below add to the totals instead.
        /// </summary>
        public float ChutesCut() { return chutesCut; }
        public float MeleeFightsWon() { return meleeFightsWon; }
        public float PunchesThrown() { return punchesThrown; }
        public float BulletShots() { return bulletShots; }
        public float BulletHits() { return bulletHits; }
        public float BulletKills() { return bulletKills; }

        public void BulletHits(int value)
        {
            bulletHits += value;
        }

        public void BulletKills(int value)
        {
            bulletKills += value;
        }

        public float FriendlyChutesPulled() { return friendlyChutesPulled; }
    }
}
