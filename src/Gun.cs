/*
 * A carryable firearm that tracks rounds in the clip, reserve ammo and three timers. Update only
 * advances the timers. Fire compares them with fireRate and reloadRate, spends a round, spawns a
 * player bullet through BulletEngine and throttles the fire sound. Reload moves rounds from
 * reserve into the clip and restarts the reload timer, which blocks Fire until reloadRate has
 * passed.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SkyDiveGame
{
    public enum GunType
    {
        Pistol,
        Rifle,
        SubMachine,
    }

    /// <summary>
    /// The fire type is stored and exposed, but Fire itself does not read it.
    /// </summary>
    public enum FireType
    {
        FullAuto,
        SemiAuto,
        Single,
    }

    class Gun : Carryable
    {
        /// <summary>
        /// currentClip counts the loaded rounds, and currentAmmo is the reserve used by Reload.
        /// </summary>
        protected int clipCapacity, currentClip;
        protected float fireRate, soundRate, reloadRate;
        protected int damage;
        protected int currentAmmo;
        protected float timeSinceLastShot, timeSinceLastSound, timeSinceLastReload;
        protected FireType fireType;
        protected GunType gunType;

        /// <summary>
        /// The owner's id is passed to BulletEngine with every bullet this gun fires.
        /// </summary>
        private int ID;

        public Gun(ref ContentManager content, float fireRate,float reloadRate, int damage,int clipCapacity, GunType gunType, FireType fireType, string name, int ownerID)
        {
		    carryType = CarryType.Firearm;
            // The reserve always starts at 100, whatever arguments are passed.
            currentAmmo=100;
            this.clipCapacity = clipCapacity;
            currentClip = this.clipCapacity;
            this.damage = damage;
            this.fireRate = fireRate;
            // Fire needs the timers to be strictly greater than the rates. Starting them equal
            // means a shot or reload-end needs any positive time from Update first.
            timeSinceLastShot = fireRate;
            timeSinceLastSound = 0.030f;
            this.reloadRate = reloadRate;
            timeSinceLastReload = reloadRate;
            // Each gun type maps to its own icon index.
            switch (gunType)
            {
                case GunType.Pistol:
                    iconID = 3;
                    break;
                case GunType.Rifle:
                    iconID = 4;
                    break;
                case GunType.SubMachine:
                    iconID = 5;
                    break;
            }
            this.gunType = gunType;
            this.fireType = fireType;
            this.name = name;
            ID = ownerID;
            
        }				        

		public void Update(float time, Vector2 position, Vector2 speed)
		{
			timeSinceLastShot+=time;
			timeSinceLastReload+=time;
			timeSinceLastSound+=time;
		}						

		public bool Fire(Vector2 position, Vector2 speed, Vector2 direction)
		{
            bool shotFired = false;
            // For example, fireRate 0.05 gives soundRate 0.1, so the fire sound plays on at most
            // about every second shot.
            soundRate = Math.Max(0.1f,fireRate); //this is so the sounds don't overlap if the gun is playing a full auto

			if (timeSinceLastShot > fireRate && timeSinceLastReload > reloadRate)
			{
                if (currentClip > 0)
                {
                    // The bullet's velocity is the shooter's speed plus 100 times the aim
                    // direction.
                    BulletEngine.PlayerAdd(position, speed + direction*100, ID);
                    currentClip--;
                    shotFired = true;
                    if (timeSinceLastSound > soundRate)
                    {
                        SoundEngine.AddSound(position, speed + direction * 100, Sounds.FletcherFire, true);
                        timeSinceLastSound = 0.0f;
                    }
                }
                else
                {
                    // On an empty clip, the dry-fire sound needs soundRate to have passed. The
                    // shot timer is still reset below, so every attempt restarts that wait.
                    if(timeSinceLastShot > soundRate)
                        SoundEngine.AddSound(position, speed, Sounds.FletcherDryFire, true);
                }
				timeSinceLastShot=0;
			}

            return shotFired;
		}

        public void Reload(Vector2 position, Vector2 speed)
        {
            // A full clip or an empty reserve returns with no sound and no change.
            if (currentClip != clipCapacity && currentAmmo > 0)
                SoundEngine.AddSound(position, speed, Sounds.FletcherReload, true);
            else return;

            if (currentAmmo > 0)
            {
                // For example, with capacity 12, clip 5 and reserve 4, diff is 7, which exceeds 4,
                // giving clip 9 and reserve 0. With reserve 20 instead, the result is clip 12 and
                // reserve 13.
                int diff = clipCapacity - currentClip;
                //if there's less than the diff in ammo
                if (diff > currentAmmo)
                {
                    currentClip += currentAmmo;
                    currentAmmo = 0; //they're out of ammo now
                }
                //if there's AT LEAST the full diff in ammo
                else
                {
                    currentClip += diff;
                    currentAmmo -= diff;
                }

                // Restarting the reload timer locks Fire out for reloadRate.
                timeSinceLastReload = 0.0f;
            }
        }

        public void Draw(ref SpriteBatch sb)
        {         
        }

        #region Properties

        public int Damage
        {
            get { return damage; }
            set { damage = value; }
        }

        public int ClipCapacity { get { return clipCapacity; } set { clipCapacity = value; } }
        public float FireRate { get { return fireRate; } set { fireRate = value; } }
        public int Ammo { get { return currentAmmo; } set { currentAmmo = value; } }
        public int CurrentClip { get { return currentClip; } set { currentClip = value; } }

        public FireType FireType { get { return fireType; } }

        #endregion
    }
}
