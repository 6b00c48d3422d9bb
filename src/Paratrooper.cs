/*
 * Models a soldier falling through air, with freefall, diving and parachute postures that each fix
 * a drag coefficient and reference area. Each Update advances the chute and body animations.
 * Unless this trooper is attached to another, it then sums its own and any attached troopers'
 * drag, picks an air density from altitude and integrates velocity and position. It stops all
 * motion at ground level Y = 0, counts down item timers, deals damage for high g-forces and marks
 * death, then hands over to the AI targeting step. OpenChute, CutChute, Dive and FlatFall switch
 * postures through SetDiveState, Use applies items, and Draw renders chute, body, health bar and
 * force field.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace SkyDiveGame
{
    /// <summary>
    /// Positive Y points down with the ground at 0, so higher troopers have more negative Y.
    /// </summary>
    class Paratrooper : AI
    {
        protected bool chuteIsOpen;
        protected bool diving;

        protected int chuteFrame;
        protected int chuteDelay;
        /// <summary>
        /// With 5 frames and a step every 3 counted ticks, chuteFrame climbs from 0 to 4 and then
        /// holds there.
        /// </summary>
        protected int totalChuteFrames = 5;
        protected int chuteFrameDelay = 3;

        /// <summary>
        /// Vertical distance the chute sprite is drawn above the body.
        /// </summary>
        protected int chuteOffset = 110;

        /// <summary>
        /// Full health bar width; Draw scales it by the current health fraction.
        /// </summary>
        protected int healthBarWidth = 25;
        protected int healthBarHeight = 5;

        protected Loadout loadOut;

        protected Texture2D forceFieldTexture;

        protected Animation chuteAnimation;
        protected Animation diveAnimation;
        private Animation forceFieldAnimation;


        const int playerAnimationTiming = 7;
        const int chuteAnimationTiming = 7;
        const int forceFieldAnimationTiming = 1;

        /// <summary>
        /// Set by SetDead so the death frame override is applied only once.
        /// </summary>
        protected bool dead = false;

        const float speedOfLight = 299792450; //SPEED: m/s
        const float speedOfLightSquared = 89875517880000000;

        //all bodies have a drag coefficient and a roughly curvature-based area
        protected Paratrooper.FallingState fallState;
        /// <summary>
        /// dragCoeff times surfaceArea is the drag area Update uses; both start at freefall values
        /// and are changed together only by SetDiveState.
        /// </summary>
        protected float dragCoeff = freefallDragCoefficient;
        protected float surfaceArea = freefallArea;

        /// <summary>
        /// Drag area per posture is coefficient times area: parachute 1.5 × 7.07 ≈ 10.6, freefall
        /// 1.1 × 0.503 ≈ 0.553 and diving 0.22 × 0.0707 ≈ 0.0156, so an open chute gives about 19
        /// times the freefall drag at the same speed.
        /// </summary>
        const float parachuteDragCoefficient = 1.5f;
        const float parachuteDiameter = 3.00f;
        const float parachuteArea = 7.0685835f; //PI * (diameter/2)^2

        const float freefallDragCoefficient = 1.1f;
        const float freefallDiameter = 0.80f;
        const float freefallArea = 0.50265485f; //PI * (diameter/2)^2

        const float divingDragCoefficient = 0.22f;
        const float divingDiameter = 0.30f;
        const float divingArea = 0.07068584f; //PI * (diameter / 2)^2

        //freefall area times 1.5, used for FreefallExtra
        const float freefallAreaExtra = 0.7539823f;
        //parachute area times 2, used for ParachuteExtra
        const float parachuteAreaExtra = 14.137167f;

        /// <summary>
        /// Fixed density used above the atmosphere boundary, a thousandth of the 0.1 base used
        /// inside it.
        /// </summary>
        const float spaceDensity = 0.0001f;      //kg/m^3
        const float atmosphericBaseDensity = 0.1f;  //kg/m^3


        /// <summary>
        /// Each value selects a coefficient and area in SetDiveState; the Extra states keep their
        /// base coefficient with a larger area.
        /// </summary>
        public enum FallingState
        {
            Parachute = 0,
            ParachuteExtra = 1,
            Freefall = 2,
            FreefallExtra = 3,
            Diving = 4
        }

        /// <summary>
        /// Builds chute and body animations from the one sprite sheet and a force field at 3×
        /// scale, then starts in freefall through FlatFall, which also sets the terminal velocity.
        /// </summary>
        public Paratrooper(ref ContentManager content, Vector2 position, Vector2 speed, float mass, ref Texture2D spriteSheet, ref Texture2D forceFieldTexture)
            : base(content, position, 0f, mass, ref spriteSheet)
        {
            velocity = speed;
            health = 100f;
            maxHealth = 100f;
            chuteIsOpen = false;
            chuteFrame = 0;
            chuteDelay = 0;

            chuteAnimation = new Animation(ref spriteSheet, 5, 1, chuteAnimationTiming, FullSpriteSheetDivision.Chute);
            diveAnimation = new Animation(ref spriteSheet, 5, 2, playerAnimationTiming, FullSpriteSheetDivision.Player);
            forceFieldAnimation = new Animation(ref forceFieldTexture, 1,1, forceFieldAnimationTiming, FullSpriteSheetDivision.None);
            forceFieldAnimation.Scale = 3.0f;

            diveAnimation.Pause = false;
            chuteAnimation.Color = Color.DarkOliveGreen;
            collideable = true;

            this.forceFieldTexture = forceFieldTexture;
            FlatFall();
            AIEnabled = true;
        }

        /// <summary>
        /// Variant taking a separate body texture with bodyFrames frames in one row; here the force
        /// field keeps its default scale.
        /// </summary>
        public Paratrooper(ref ContentManager content, Vector2 position, Vector2 speed, float mass, ref Texture2D texture, ref Texture2D spriteSheet, ref Texture2D forceFieldTexture, int bodyFrames)
            : base(content, position, 0f, mass, ref spriteSheet)
        {

            velocity = speed;
            health = 100f;
            maxHealth = 100f;
            chuteIsOpen = false;
            chuteFrame = 0;
            chuteDelay = 0;
            chuteAnimation = new Animation(ref spriteSheet, 5, 1, 7, FullSpriteSheetDivision.Chute);
            diveAnimation = new Animation(ref texture, bodyFrames, 1, 7, FullSpriteSheetDivision.None);

            forceFieldAnimation = new Animation(ref forceFieldTexture, 1, 1, 1, FullSpriteSheetDivision.None);
            diveAnimation.Pause = false;
            chuteAnimation.Color = Color.DarkOliveGreen;
            collideable = true;
            this.forceFieldTexture = forceFieldTexture;
            FlatFall();
            AIEnabled = true;
        }

        public void OverrideAnimation()
        {
            diveAnimation.OverrideFrame();
        }

        /// <summary>
        /// Already in Parachute, it returns without restarting the chute animation; ParachuteExtra
        /// does not match this check. A dive is first turned into a flat fall so that diving is
        /// cleared before the parachute posture replaces freefall.
        /// </summary>
        public void OpenChute()
        {
            if (fallState == Paratrooper.FallingState.Parachute)
                return;
            if (fallState == FallingState.Diving)
                FlatFall();
            chuteFrame = 0;
            chuteIsOpen = true;
            terminalVelocity = 4.1f;
            chuteAnimation.Pause = false;
            chuteAnimation.Reset();
            diveAnimation.AnimationIndex = 1;
            diveAnimation.Reverse = false;
            SetDiveState(FallingState.Parachute);
        }

        /// <summary>
        /// Clears the chute but leaves chuteFrame where it was; the next OpenChute resets it to 0.
        /// </summary>
        public void CutChute()
        {
            chuteIsOpen = false;
            terminalVelocity = 7.245f;
            diveAnimation.AnimationIndex = 0; //this fixes a death bug
            diveAnimation.Reverse = true;
            SetDiveState(FallingState.Freefall);
        }
        public void Dive()
        {
            diving = true;
            // Higher than the 7.245 of a flat fall and the 4.1 under a chute.
            terminalVelocity = 8.745f;
            diveAnimation.Reverse = false;
            SetDiveState(FallingState.Diving);
        }
        /// <summary>
        /// Also the starting posture, called from both constructors.
        /// </summary>
        public void FlatFall()
        {
            diving = false;
            terminalVelocity = 7.245f;
            diveAnimation.Reverse = true;
            SetDiveState(FallingState.Freefall);
        }

        public bool IsChuteOpen
        {
            get { return chuteIsOpen; }
        }

        public float GetChuteOpenFloat()
        {
            return (chuteIsOpen ? 1.0f : 0.0f);
        }

        public float GetAltitude()
        {
            // Y grows downward to the ground at 0, so negating it gives the height above ground.
            return -position.Y;
        }
        public float GetHealth()
        {
            return TotalHealth;
        }

        /// <summary>
        /// With the chute open the dead frame is shown at once; without it, only once the body is
        /// within 1 unit of the ground. Until then dead stays false and Update keeps calling this
        /// every frame.
        /// </summary>
        protected void SetDead()
        {
            if (chuteIsOpen)
            {
                diveAnimation.OverrideFrame(GameplayScreen.playerWithChuteDeadArea);
                 dead = true;
                
            }
            else
            {
                 if (position.Y >= -1.0f)
                 {
                    diveAnimation.OverrideFrame(GameplayScreen.playerWithoutChuteDeadArea);
                     dead = true;
                 }
            }
        }
        public override void Update(float time)
        {
            bool holdChuteFrame;
            // The && short-circuits, so chuteDelay counts only while the chute is open; on every
            // third counted tick the frame advances unless it is already the last one.
            if (chuteIsOpen && (++chuteDelay) % chuteFrameDelay == 0)
                 holdChuteFrame = chuteFrame >= totalChuteFrames - 1;
            else
                 holdChuteFrame = true;

            if (!holdChuteFrame)
                chuteFrame++;
            chuteAnimation.Update();
            diveAnimation.Update();
            forceFieldAnimation.Update();

            // An attached trooper returns here, skipping physics, timers, damage, death checks and
            // its AI step.
            if (attached)
                return;

            Vector2 wind = Environment.wind;

            float dragArea = this.surfaceArea * this.dragCoeff;
            // Attached bodies add their drag area to this one's; every attached object must be a
            // Paratrooper or the cast throws.
            foreach (FallingObject fo in attachedObjects)
            {
                Paratrooper p = (Paratrooper)fo;
                dragArea += (p.surfaceArea * p.dragCoeff);
            }

            // Keeps mass positive for the division by mass below.
            mass = Math.Max(0.01f, mass);
            float fluidDensity;
            if (position.Y < GameplayScreen.atmosphereBoundary)
                fluidDensity = spaceDensity;
            else
            {
                // densityMult is 0 at the boundary and 1 at Y = 0, then squared, so density rises
                // from 0.1 to 0.1 + 1.24 = 1.34 at the ground; halfway down it is 0.1 + 1.24 ×
                // 0.25 = 0.41.
                float densityMult = 1.0f - (position.Y / GameplayScreen.atmosphereBoundary);
                densityMult *= densityMult;

                fluidDensity = atmosphericBaseDensity + 1.24f * densityMult;
            }

            // Squaring the speed keeps drag at or below zero, opposing the downward fall; at speed
            // 7 in ground air with freefall area 0.553 it is -0.5 × 1.34 × 0.553 × 49 ≈ -18.2.
            float drag = -0.5f * fluidDensity * dragArea * (velocity.Y * velocity.Y);

            // Both constructors pass 0 for lift, so unless it is changed elsewhere this is plain
            // weight.
            float grav = (Environment.trueGravity - lift) * mass;
            float yForce = grav + drag;

            acceleration.Y = yForce / mass;          
            // Explicit Euler step; acceleration.Y is rebuilt from forces each frame rather than
            // carried over.
            velocity.Y += acceleration.Y * time; //integrate acceleration for velocity


            // Horizontal speed decays by 0.1% per frame and gains wind scaled by time; thrust is
            // added to acceleration.X only after this line, so it affects velocity from the next
            // frame on.
            velocity.X = velocity.X * 0.999f + acceleration.X + wind.X * time;
            acceleration.X += thrust;
            

            Velocity = velocity; //will update the sound AND the velocity
            // Vertical motion is scaled by 10 and by time, while horizontal velocity is applied
            // once per frame without time.
            position.Y += velocity.Y * time * 10;
            position.X += velocity.X;

            // Passing the ground clamps Y to 0 and stops all motion; acceleration.Y becomes the
            // deceleration that stops the pre-impact speed over two frame times, e.g. 7.245 / (2 ×
            // 1/60) ≈ 217 toward negative Y.
            if (position.Y > 0)
            {
                acceleration.Y = -1.0f * (velocity.Y / (time * 2.0f) );
                position.Y = 0.0f;
                velocity = Vector2.Zero;
            }

            Position = position;

            //compute offsets to health boost / force field flags
            if (healthBoostTTL > 0)
                healthBoostTTL -= time;
            else
            {
                // Once the boost timer runs out the whole boost is removed, however many boosts
                // were stacked.
                healthBoostTTL = 0;
                healthBoost = 0;
            }
            if (forceFieldTTL > 0)
            {
                // Clamped so the force field timer never goes below 0.
                forceFieldTTL = Math.Max(0, forceFieldTTL - time);
            }

            // This is computed before vertical acceleration is doubled on the ground, so the
            // doubling only affects the next frame.
            float gForce = acceleration.Y / Environment.trueGravity;
            if (position.Y == 0)
                acceleration.Y *= 2.0f;

            float gForceMagnitude = Math.Abs(gForce);
            // Damage per second is 50 plus the square of the excess over 39 g; at 45 g that is 50
            // + 36 = 86, about 1.43 in a 1/60 s frame. Health is floored at 0, and attached
            // troopers take the same amount.
            if (gForceMagnitude > 40f)
            {
                float damage = (50.0f + (float)Math.Pow((gForceMagnitude - 39.0f),2)) * time;

                health = Math.Max(0, health - damage);

                foreach (FallingObject fo in attachedObjects)
                {
                    Paratrooper p = (Paratrooper)fo;

                    p.health = Math.Max(0, p.health - damage);
                }
            }

            if (attachedObjects.Count > 0)
                UpdateAttached();

            // The dead flag stops SetDead from overriding the frame again once it has taken
            // effect.
            if(!dead)
                if (TotalHealth <= 0)
                {
                    this.SetDead();
                }
            // Calls AI.Update, which updates the gun and runs targeting against the position just
            // computed.
            base.Update(time);
        }

        /// <summary>
        /// Same step as Update, except that a diving trooper's total drag area, attached troopers
        /// included, is cut to 15%. It calls AI.Update directly, not Paratrooper.Update, so the
        /// physics runs only once per call.
        /// </summary>
        protected void LastLevelUpdate(float time)
        {
            bool holdChuteFrame;
            if (chuteIsOpen && (++chuteDelay) % chuteFrameDelay == 0)
                holdChuteFrame = chuteFrame >= totalChuteFrames - 1;
            else
                holdChuteFrame = true;

            if (!holdChuteFrame)
                chuteFrame++;
            chuteAnimation.Update();
            diveAnimation.Update();
            forceFieldAnimation.Update();

            if (attached)
                return;

            Vector2 wind = Environment.wind;

            float dragArea = this.surfaceArea * this.dragCoeff;
            foreach (FallingObject fo in attachedObjects)
            {
                Paratrooper p = (Paratrooper)fo;
                dragArea += (p.surfaceArea * p.dragCoeff);
            }

            mass = Math.Max(0.01f, mass);
            float fluidDensity;
            if (position.Y < GameplayScreen.atmosphereBoundary)
                fluidDensity = spaceDensity;
            else
            {
                float densityMult = 1.0f - (position.Y / GameplayScreen.atmosphereBoundary);
                densityMult *= densityMult;

                fluidDensity = atmosphericBaseDensity + 1.24f * densityMult;
            }

            // A lone diver's 0.0156 becomes about 0.0023.
            if (fallState == FallingState.Diving)
                dragArea *= 0.15f;

            float drag = -0.5f * fluidDensity * dragArea * (velocity.Y * velocity.Y);

            float grav = (Environment.trueGravity - lift) * mass;
            float yForce = grav + drag;

            acceleration.Y = yForce / mass;
            velocity.Y += acceleration.Y * time; //integrate acceleration for velocity


            velocity.X = velocity.X * 0.999f + acceleration.X + wind.X * time;
            acceleration.X += thrust;


            Velocity = velocity; //will update the sound AND the velocity
            position.Y += velocity.Y * time * 10;
            position.X += velocity.X;

            if (position.Y > 0)
            {
                acceleration.Y = -1.0f * (velocity.Y / (time * 2.0f));
                position.Y = 0.0f;
                velocity = Vector2.Zero;
            }

            Position = position;

            //compute offsets to health boost / force field flags
            if (healthBoostTTL > 0)
                healthBoostTTL -= time;
            else
            {
                healthBoostTTL = 0;
                healthBoost = 0;
            }
            if (forceFieldTTL > 0)
            {
                forceFieldTTL = Math.Max(0, forceFieldTTL - time);
            }

            float gForce = acceleration.Y / Environment.trueGravity;
            if (position.Y == 0)
                acceleration.Y *= 2.0f;

            float gForceMagnitude = Math.Abs(gForce);
            if (gForceMagnitude > 40f)
            {
                float damage = (50.0f + (float)Math.Pow((gForceMagnitude - 39.0f), 2)) * time;

                health = Math.Max(0, health - damage);

                foreach (FallingObject fo in attachedObjects)
                {
                    Paratrooper p = (Paratrooper)fo;

                    p.health = Math.Max(0, p.health - damage);
                }
            }

            if (attachedObjects.Count > 0)
                UpdateAttached();

            if (!dead)
                if (TotalHealth <= 0)
                {
                    this.SetDead();
                }
            base.Update(time);
        }

        public override void Draw(ref Vector2 offset, ref SpriteBatch sb)
        {
            // The chute is drawn 5 units right of the body and chuteOffset above it.
            Vector2 chutePosition = new Vector2(position.X + 5, position.Y - chuteOffset);

            // The health bar is placed in screen terms by adding offset and scaling by
            // invDepthGameScale, while the animations take position and offset separately.
            Vector2 healthPosition = (position + offset) * invDepthGameScale;

            // Chute and force field are drawn at depths 0.001 above and below the body's.
            if (chuteIsOpen)
                chuteAnimation.Draw(ref chutePosition, ref offset, depth + 0.001f, ref sb);
            diveAnimation.Draw(ref position, ref offset, depth, ref sb);

            // Width follows health / maxHealth, so 60 of 100 gives 15 of 25; the bar starts 12
            // left of centre (25 >> 1) and 30 below. It uses health without any boost.
            Rectangle healthRect = new Rectangle((int)healthPosition.X - (healthBarWidth >> 1), (int)healthPosition.Y + 30,
                (int)(healthBarWidth * (health / maxHealth)), healthBarHeight);

            sb.Draw(texture, healthRect, GameplayScreen.healthArea, Color.White);

            if (IsForceField)
            {
                Vector2 forceFieldPosition = new Vector2(position.X - 2, position.Y - 10);
                forceFieldAnimation.Draw(ref forceFieldPosition, ref offset, depth - 0.001f, ref sb);
            }
        }

        public void SetDiveState(FallingState state)
        {
            // fallState, dragCoeff and surfaceArea change together only here; a value with no case
            // leaves all three as they were.
            switch(state)
            {
                case FallingState.Diving:
                {
                    fallState = FallingState.Diving;
                    dragCoeff = divingDragCoefficient;
                    surfaceArea = divingArea;
                } break;

                case FallingState.Freefall:
                {
                    fallState = FallingState.Freefall;
                    dragCoeff = freefallDragCoefficient;
                    surfaceArea = freefallArea;
                } break;

                case FallingState.FreefallExtra:
                {
                    fallState = FallingState.FreefallExtra;
                    dragCoeff = freefallDragCoefficient;
                    surfaceArea = freefallAreaExtra;
                } break;

                case FallingState.Parachute:
                {
                    fallState = FallingState.Parachute;
                    dragCoeff = parachuteDragCoefficient;
                    surfaceArea = parachuteArea;
                } break;

                case FallingState.ParachuteExtra:
                {
                    fallState = FallingState.ParachuteExtra;
                    dragCoeff = parachuteDragCoefficient;
                    surfaceArea = parachuteAreaExtra;
                } break;
            }
        }

        protected virtual void Use(Item item)
        {
            // Repeated uses stack: each health boost adds 25 to the boost and 25 to its timer, and
            // each force field adds 25 to its timer. Unlisted items do nothing.
            switch (item.ItemID)
            {
                case ItemId.healthPack:
                    BaseHealth += 25f; //health is auto clamped
                    break;
                case ItemId.healthBoost:
                    healthBoost += 25f; //health boost is auto clamped
                    healthBoostTTL += 25f; //add ttl too
                    break;
                case ItemId.forceField:
                    forceFieldTTL += 25f;
                    break;
            }
        }

        /// <summary>
        /// These forward to loadOut, which must be set before any of them is read.
        /// </summary>
        public int ActiveItemIndex
        {
            get { return loadOut.ActiveItemIndex;}
        }
        public Carryable ActiveItem
        {
            get { return loadOut.ActiveItem; }
        }
        public Carryable ItemAt(int index)
        {
            return loadOut.ItemAt(index);
        }
        public int ItemCount
        {
            get { return loadOut.ItemCount; }
        }
        public int ItemCapacity
        {
            get { return loadOut.ItemCapacity; }
        }

        public float DragCoefficient { get { return dragCoeff; } }
        public float SurfaceArea { get { return surfaceArea; } }

        public override Color Color
        {
            get { return color; }
            // Setting the color tints only the body animation; the chute keeps its DarkOliveGreen.
            set
            {
                color = value;
                diveAnimation.Color = value;
            }
        }

    }
}
