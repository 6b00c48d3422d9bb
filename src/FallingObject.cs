/*
 * Models a sprite that falls under gravity, lift, wind and thrust, with health, a timed health
 * boost, a timed force field, and the ability to carry other falling objects. Update integrates
 * motion once per call: it adds acceleration into velocity, clamps horizontal speed through the
 * Velocity setter, stops the object at y = 0, counts down the timers, then moves every attached
 * object to its stored offset. Draw scales world positions by (1 - depth) times the gameplay
 * scale, so depth sets both apparent size and draw layer. Attach and the detach methods move mass
 * and momentum between a carrier and the objects it carries.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace SkyDiveGame {
    public class FallingObject {
        protected Vector2 position;
        protected Vector2 drawablePosition;
        protected Vector2 direction;
        protected Vector2 acceleration;
        protected Vector2 velocity;
        protected Vector2 origin;

        protected float rotation = 0;
        protected float terminalVelocity = 7.245f; // terminal velocity for a skydiver
        /// <summary>
        /// Horizontal speed limit applied by the Velocity setter.
        /// </summary>
        protected float maxSpeed = 10;
        protected float lift;
        protected float thrust = 0;
        protected float mass;

        protected Texture2D texture;
        protected Rectangle rectangle;
        protected int width;
        protected int height;
        protected float depth = 0.5f;
        protected bool followHorizon = false;
        protected Color color = Color.White;

        /// <summary>
        /// Hit drains healthBoost before health; the boost survives only while healthBoostTTL stays
        /// above zero.
        /// </summary>
        protected float health;
        protected float healthBoostTTL = 0;
        protected float healthBoost = 0;

        /// <summary>
        /// The force field is active while this is positive, and Hit ignores damage then.
        /// </summary>
        protected float forceFieldTTL = 0;

        /// <summary>
        /// Subtracted from every hit before the boost or health is touched.
        /// </summary>
        protected float armor = 0;

        protected float maxHealth;

        protected float scale = 1.0f;

        protected bool collideable = false;

        protected bool attached = false;

        protected Vector2 attachedOffset;

        protected List<FallingObject> attachedObjects;

        /// <summary>
        /// Shared by all instances; each constructor takes the next value, so IDs run 0, 1, 2 in
        /// creation order unless IDNumber overwrites one.
        /// </summary>
        static int UID = 0;

        protected int ID;

        /// <summary>
        /// Draw factor: with depth 0.5 it is half of GameplayScreen.scale.
        /// </summary>
        protected float invDepthGameScale;
        /// <summary>
        /// The horizon divided by the draw factor, so once Draw multiplies back, a
        /// horizon-following object is shifted by exactly GameplayScreen.horizon on screen.
        /// </summary>
        protected Vector2 drawableOffset;

        public FallingObject(Vector2 position, float lift, float mass,
                             ref Texture2D texture) {
            this.position = position;
            this.lift = lift;
            this.mass = mass;

            this.texture = texture;

            origin = Vector2.Zero;
            // Width, height and the source rectangle default to the whole texture, so the texture
            // must be non-null here.
            width = texture.Width;
            height = texture.Height;
            rectangle = new Rectangle(0, 0, width, height);

            attachedObjects = new List<FallingObject>();

            // Computed from the default depth of 0.5; the Depth setter recomputes both values
            // whenever depth changes.
            invDepthGameScale = (1-depth)*GameplayScreen.scale;
            drawableOffset = GameplayScreen.horizon / invDepthGameScale;

            ID = UID++;
        }

        /// <summary>
        /// Determines if this falling object has been hit.  If the object is hit
        /// it loses health.  If the object has a forceField, it is not hurt.
        /// </summary>
        /// <param name="damage">The amount the object is hit</param>
        /// <returns>The remaining amount of health</returns>
        public float Hit(float damage) {
            // While the force field is up, damage is ignored and health is returned unchanged.
            if (IsForceField)
                return health;

            // With armor 3, damage 10 leaves 7; with a boost of 5 the boost is emptied and health
            // drops by 2. Damage 6 leaves 3, which the boost absorbs, leaving boost 2 and health
            // untouched. Damage at or below armor does nothing.
            float effectDamage = Math.Max(damage - armor, 0);

            if (effectDamage > healthBoost) {
                effectDamage -= healthBoost;
                healthBoost = 0;
                // Health never drops below zero.
                health = Math.Max(health - effectDamage,0);
            }
            else 
                healthBoost = Math.Max(healthBoost - effectDamage,0);


            return health;

        }

        #region Public Properties 

        public Vector2 Position {
            get { return position; }
            set { position = value; }
        }

        public Vector2 Origin {
            get { return origin; }
            set { origin = value; }
        }

        public Vector2 Direction {
            get { return direction; }
            set { direction = value; }
        }

        public Vector2 Velocity {
            get { return velocity; }
            // X is clamped to plus or minus MaxSpeed; with the default 10, setting X to -12 stores
            // -10.
            set {if (value.X < 0) velocity.X = Math.Max(value.X, -MaxSpeed); 
                 else                velocity.X = Math.Min(value.X,MaxSpeed); 
                 if (velocity.Y < 0) velocity.Y = Math.Max(value.Y, -terminalVelocity); 
                 else                velocity.Y = Math.Min(value.Y, terminalVelocity);
                 velocity.Y = value.Y; }
        }

        public Vector2 Acceleration {
            get { return acceleration; }
            set {acceleration = value;}
        }
			

        public float TerminalVelocity {
            get { return terminalVelocity; }
            set{terminalVelocity = value;}
        }

        public float MaxSpeed {
            get { return maxSpeed; }
            set { maxSpeed = value; }
        }

        public float Lift {
            get { return lift; }
            set{lift = value;}
        }

        public float Thrust {
            get { return thrust; }
            set { thrust = value; }
        }

        public float Mass {
            get { return mass; }
            set{mass = value;}
        }

        public Texture2D Texture {
            get { return texture; }
            set { texture = value; }
        }

        public float Rotation {
            get { return rotation; }
            set { rotation = value; }
        }

        public Rectangle Rectangle {
            get { return rectangle; }
            set {rectangle = value;}
        }

        public int Width {
            get { return width; }
        }

        public int Height {
            get { return height; }
        }

        public float Depth {
            get {return depth;}
            // Changing depth recomputes the draw factor and the horizon offset, since both depend
            // on it.
            set {depth = value;
            invDepthGameScale = (1-depth)*GameplayScreen.scale;
            drawableOffset = GameplayScreen.horizon / invDepthGameScale; }
        }

        public bool FollowHorizon {
            get { return followHorizon; }
            // The offset is recomputed from the current draw factor.
            set {followHorizon = value;
            drawableOffset = GameplayScreen.horizon / invDepthGameScale; }
        }
        
        public virtual Color Color {
            get { return color; }
            set { color = value; }
        }

        public float BaseHealth {
            get { return health; }
            // Negative values are stored as zero.
            set { if (value > 0) health = value; else health = 0; }
        }

        public float TotalHealth {
            get { return health + healthBoost; }
        }

        public float MaxHealth {
            get { return maxHealth; }
            set { maxHealth = value; }
        }

        public float Scale {
            get { return scale; }
            set { scale = value; }
        }

        public bool Collideable {
            get { return collideable; }
            set { collideable = value; }
        }

        public int IDNumber {
            get { return ID; }
            set { ID = value; }
        }

        public Vector2 AttachedOffset {
            get { return attachedOffset; }
            set { attachedOffset = value; }
        }

        public bool Attached {
            get { return attached; }
            set { attached = value; }
        }

        public void Attach<T>(ref T fallingObject) where T : FallingObject {
            // Merges the carried object's vertical momentum into the carrier: with m1 = 2, v1 = 3
            // and m2 = 1, v2 = 0, total momentum is 6 and the new mass 3, so the carrier's
            // vertical speed becomes 2. X velocity is left alone. The offset taken here is what
            // UpdateAttached uses to keep the carried object in place, and setting attached makes
            // that object's own Update return early.
            float m1 = mass;
            float m2 = fallingObject.Mass;
            float v1 = velocity.Y;
            float v2 = fallingObject.Velocity.Y;
            float p1 = m1 * v1;
            float p2 = m2 * v2;
            float pTotal = p1+p2;
            

            mass += m2;
            velocity.Y = pTotal / mass;
            fallingObject.attachedOffset = fallingObject.Position - position;
            
            attachedObjects.Add(fallingObject);

            fallingObject.attached = true;
        }

        public void DetachAll() {
            // Each carried object gives its mass back and leaves with the carrier's current
            // velocity, written to the field so the speed clamp is not applied.
            foreach (FallingObject fo in attachedObjects) {
                mass -= fo.mass;
                fo.velocity = velocity;
                fo.attached = false;
            }
            // The list is cleared after the loop, since removing items during foreach would throw.
            attachedObjects.Clear();
        }

        public void Detach<T>(ref T fallingObject) where T : FallingObject {
            // Only an object actually in the list is detached; for any other object the call
            // changes nothing. The Velocity setter applies the horizontal clamp here.
            if (attachedObjects.Remove(fallingObject)) {
                mass -= fallingObject.Mass;
                fallingObject.Velocity = velocity;
                fallingObject.attached = false;
            }
        }

        public bool IsForceField {
            get { return (forceFieldTTL > 0); }
        }
        #endregion

        public virtual void Update(float time) {
            // Carried objects are moved by their carrier's UpdateAttached instead.
            if (attached)
                return;

            // Net vertical acceleration added per call; when lift equals gravity it is zero.
            float gravityAccel = Environment.gravity - lift;

            Vector2 wind = Environment.wind;

            // Velocity takes the acceleration from before this call's increment, and
            // acceleration.Y keeps growing by gravity minus lift each call, so with constant lift
            // vertical speed rises quadratically over updates. Vertical wind is added without
            // scaling by time.
            velocity.Y += acceleration.Y + wind.Y;
            acceleration.Y += gravityAccel;

            // Horizontal speed keeps 99.9% of its value each call, plus the horizontal
            // acceleration and wind scaled by time.
            velocity.X = (velocity.X*0.999f) + acceleration.X + wind.X*time;


            // Thrust builds up horizontal acceleration for the next call.
            acceleration.X += thrust;

            // Reassigning through the property applies the horizontal clamp before position moves.
            Velocity = velocity;
            position.Y += velocity.Y;
            position.X += velocity.X;
            // y = 0 acts as a floor: an object past it is put back on it and stopped, while
            // acceleration is kept.
            if (position.Y > 0) {
                position.Y = 0;
                velocity = Vector2.Zero;
            }

            Position = position;

            // The boost exists only while its timer is positive; once the timer runs out, the next
            // call clears both.
            if (healthBoostTTL > 0) healthBoostTTL -= time;
            else {
                healthBoostTTL = 0;
                healthBoost = 0;
            }

            if (forceFieldTTL > 0) {
                // Clamped at zero so IsForceField turns false exactly when time runs out.
                forceFieldTTL = Math.Max(forceFieldTTL - time, 0);
            }

            // Runs after this object's own position is final, so carried objects follow this
            // call's move.
            if (attachedObjects.Count > 0)
                UpdateAttached();

            // Draw uses drawablePosition, which includes the horizon offset only when following
            // the horizon.
            if (followHorizon) drawablePosition = position + drawableOffset;
            else drawablePosition = position;
        }

        protected void UpdateAttached() {
            foreach (FallingObject fo in attachedObjects)
                fo.Position = position + fo.attachedOffset;
        }

        public virtual void Draw(ref Vector2 offset, ref SpriteBatch sb) {

            // With draw factor k, a horizon-following object lands at (position + offset) times k
            // plus the horizon; the depth field doubles as the layer depth.
            sb.Draw(texture, (drawablePosition + offset) * invDepthGameScale,
                    rectangle, color, rotation,
                    origin, invDepthGameScale * scale, SpriteEffects.None, depth);

        }

        /// <summary>
        /// Sorts by ascending X.
        /// </summary>
        public static int CompareByPosition(FallingObject x, FallingObject y) {
            return x.position.X.CompareTo(y.position.X);
        }

        /// <summary>
        /// The arguments are swapped, so List.Sort with this comparer puts larger depth first.
        /// </summary>
        public static int CompareByDepth(FallingObject x, FallingObject y) {
            return y.depth.CompareTo(x.depth);
        }
    }
}
