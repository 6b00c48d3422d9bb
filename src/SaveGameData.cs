/*
 * A plain value type whose public fields hold saved settings, progress and XP, item counts and
 * timers, extra ammo, gun slots, per-gun stats for pistol, rifle and submachine, and high scores.
 */
using Microsoft.Xna.Framework.Storage;

namespace SkyDiveGame
{
    public struct SaveGameData
    {
        public bool existed;
        public int musicVolume;
        public int levelsCompleted;
        public int currentLevel;
        public int xp;

        public bool laserSight;

        // player's base items
        public float healthpack;
        public float healthboost, healthboostTTL;
        public float forcefieldTTL;
        public int extraAmmo;       

        //gun info, gun slots
        public int slot1, slot2, slot3,gunSlot;

        /// <summary>
        /// Each gun type stores the same set of values that Gun keeps: fire type, clip capacity,
        /// ammo, fire rate, reload rate and damage.
        /// </summary>
        public int pistolFireType, pistolClipCapacity, pistolCurrentAmmo;
        public float pistolFireRate, pistolReloadRate;
        public int pistolDamage;

        public int rifleFireType, rifleClipCapacity, rifleCurrentAmmo;
        public float rifleFireRate, rifleReloadRate;
        public int rifleDamage;

        public int submachineFireType, submachineClipCapacity, submachineCurrentAmmo;
        public float submachineFireRate, submachineReloadRate;
        public int submachineDamage;

        //high scores
        public float highestVelocity, highestGForce;
    }
}
