/*
 * Holds one player's saved profile: options, progress, XP, record speed and g-force, powerup
 * values, weapon slots and the stats of three weapons, each exposed through a get/set property.
 * Save copies every field into a SaveGameData object, writes it as XML to savegame.sav in a
 * storage container, and commits it by disposing the container. Load reads the same file and
 * copies the values back only when the data's existed flag is true. The parameterless Load uses
 * the device passed in through the write-only StorageDevice property and sets LoadingComplete
 * around the read, so that property must be assigned first. GetDevice accepts the storage
 * selector's result and saves at once if a connected device comes back.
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
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using System.IO;

namespace SkyDiveGame {
    /// <summary>
    /// The defaults below stay in effect until Load reads a save whose existed flag is true. Load
    /// then overwrites every field together, never just some of them.
    /// </summary>
    public class GamerID {

        //player's options
        int musicVolume = 7;
        int levelsCompleted = 0;
        int xp = 0;
        int currentLevel = 1;
        bool laserSight = false;

        //record of most velocity and g forced loaded from save
        float highestVelocity = 0;
        float highestGForce = 0;

        //powerups and counters
        float healthpack = 25;
        float healthboost = 50;
        float healthboostTTL = 5;
        float forcefieldTTL = 5;
        int extraAmmo = 3;

        //weapon slots player owns and has loaded
        int slot1 = -1;
        int slot2 = -1;
        int slot3 = -1;
        int gunSlot = 0;

        //stats of all the weapons
        int pistolFireType = 1;
        int pistolClipCapacity = 8;
        int pistolCurrentAmmo = 24;
        float pistolFireRate = 0.25f;
        float pistolReloadRate = 0.6f;
        int pistolDamage = 14;

        int rifleFireType = 2;
        int rifleClipCapacity = 5;
        int rifleCurrentAmmo = 15;
        float rifleFireRate = 1;
        float rifleReloadRate = 1.5f;
        int rifleDamage = 90;

        int submachineFireType = 0;
        int submachineClipCapacity = 30;
        int submachineCurrentAmmo = 90;
        float submachineFireRate = 0.09f;
        float submachineReloadRate = 1;
        int submachineDamage = 4;

        /// <summary>
        /// Set to false at the start of every parameterless Load and back to true only after the
        /// read returns. If the read throws, it stays false.
        /// </summary>
        bool loadComplete = false;

        /// <summary>
        /// Assigned only by GetDevice from the selector result. Save and Load take their device as
        /// a parameter or from storageDevice instead.
        /// </summary>
        StorageDevice device;

        //player options requirements
        public int MusicVolume
        {
            get { return musicVolume; }
            set { musicVolume = value; }
        }
        public int LevelsComplete
        {
            get { return levelsCompleted; }
            set { levelsCompleted = value; }
        }
        public int XP
        {
            get { return xp; }
            set { xp = value; }
        }
        /// <summary>
        /// Reads and writes the field currentLevel, which is saved and loaded under that name.
        /// </summary>
        public int CurrentMission
        {
            get { return currentLevel; }
            set { currentLevel = value; }
        }
        public bool LaserSight
        {
            get { return laserSight; }
            set { laserSight = value; }
        }

        //requirements for checking and storing records
        public float HighestVelocity
        {
            get { return highestVelocity; }
            // Keeps the larger of the stored record and the absolute value assigned. With 40
            // stored, assigning -55 stores 55 and a later 30 leaves 55, so callers can assign
            // every reading without comparing first.
            set { highestVelocity = Math.Max(highestVelocity, Math.Abs(value)); }
        }
        public float HighestGForce
        {
            get { return highestGForce; }
            // Same rule as HighestVelocity: with 2.5 stored, assigning -3.2 stores 3.2.
            set { highestGForce = Math.Max(highestGForce, Math.Abs(value)); }
        }

        public float HealthPack
        {
            get { return healthpack; }
            set { healthpack = value; }
        }
        public float HealthBoost
        {
            get { return healthboost; }
            set { healthboost = value; }
        }
        public float HealthBoostTTL
        {
            get { return healthboostTTL; }
            set { healthboostTTL = value; }
        }
        public float ForcefieldTTL
        {
            get { return forcefieldTTL; }
            set { forcefieldTTL = value; }
        }
        public int ExtraAmmo
        {
            get { return extraAmmo; }
            set { extraAmmo = value; }
        }

        public int SlotOne
        {
            get { return slot1; }
            set { slot1 = value; }
        }
        public int SlotTwo
        {
            get { return slot2; }
            set { slot2 = value; }
        }
        public int SlotThree
        {
            get { return slot3; }
            set { slot3 = value; }
        }
        public int GunSlot
        {
            get { return gunSlot; }
            set { gunSlot = value; }
        }

        public int PistolFireType
        {
            get { return pistolFireType; }
            set { pistolFireType = value; }
        }
        public int PistolClipCapacity
        {
            get { return pistolClipCapacity; }
            set { pistolClipCapacity = value; }
        }
        public int PistolCurrentAmmo
        {
            get { return pistolCurrentAmmo; }
            set { pistolCurrentAmmo = value; }
        }
        public float PistolFireRate
        {
            get { return pistolFireRate; }
            set { pistolFireRate = value; }
        }
        public float PistolReloadRate
        {
            get { return pistolReloadRate; }
            set { pistolReloadRate = value; }
        }
        public int PistolDamage
        {
            get { return pistolDamage; }
            set { pistolDamage = value; }
        }

        public int RifleFireType
        {
            get { return rifleFireType; }
            set { rifleFireType = value; }
        }
        public int RifleClipCapacity
        {
            get { return rifleClipCapacity; }
            set { rifleClipCapacity = value; }
        }
        public int RifleCurrentAmmo
        {
            get { return rifleCurrentAmmo; }
            set { rifleCurrentAmmo = value; }
        }
        public float RifleFireRate
        {
            get { return rifleFireRate; }
            set { rifleFireRate = value; }
        }
        public float RifleReloadRate
        {
            get { return rifleReloadRate; }
            set { rifleReloadRate = value; }
        }
        public int RifleDamage
        {
            get { return rifleDamage; }
            set { rifleDamage = value; }
        }

        public int SubmachineFireType
        {
            get { return submachineFireType; }
            set { submachineFireType = value; }
        }
        public int SubmachineClipCapacity
        {
            get { return submachineClipCapacity; }
            set { submachineClipCapacity = value; }
        }
        public int SubmachineCurrentAmmo
        {
            get { return submachineCurrentAmmo; }
            set { submachineCurrentAmmo = value; }
        }
        public float SubmachineFireRate
        {
            get { return submachineFireRate; }
            set { submachineFireRate = value; }
        }
        public float SubmachineReloadRate
        {
            get { return submachineReloadRate; }
            set { submachineReloadRate = value; }
        }
        public int SubmachineDamage
        {
            get { return submachineDamage; }
            set { submachineDamage = value; }
        }

        //Save functionality
        void GetDevice(IAsyncResult result)
        {
            // EndShowSelector returns the device chosen in the selector. A null or disconnected
            // result means nothing is written.
            device = StorageDevice.EndShowSelector(result);
            
            if (device != null && device.IsConnected)
                Save(device);
        }


        /// <summary>
        /// Rebuilds the save from scratch on every call and blocks the calling thread while the
        /// container opens. An exception at any step goes to the catch below, which releases what
        /// was opened; Save then returns normally without rethrowing.
        /// </summary>
        public void Save(StorageDevice device)
        {
            StorageContainer container = null;
            Stream stream = null;
            try
            {
                // Open a storage container
                IAsyncResult result = device.BeginOpenContainer("Project Windstorm", null, null);
                // Waits until the open has finished, then EndOpenContainer collects the container
                // from the result.
                result.AsyncWaitHandle.WaitOne();

                container = device.EndOpenContainer(result);
                // The wait handle is closed only after the container has been taken from the
                // result.
                result.AsyncWaitHandle.Close();

                string filename = "savegame.sav";

                // Check to see whether the save exists.
                if (container.FileExists(filename))
                // Delete it so that we can create one fresh.
                container.DeleteFile(filename);
                
                // Open the file, creating it if necessary
                stream = container.CreateFile(filename);

                // Convert the object to XML data and put it in the stream
                XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));

                // Each field is copied into the serializable SaveGameData. A field added to this
                // class is persisted only if it is also added here, to SaveGameData, and to the
                // copy-back in Load.
                SaveGameData data = new SaveGameData();
                // Load applies a file only when this flag reads true, so it marks the XML as a
                // real save.
                data.existed = true;
                data.musicVolume = musicVolume;
                data.currentLevel = currentLevel;
                data.levelsCompleted = levelsCompleted;
                data.laserSight = laserSight;
                data.xp = xp;
                // Records are written as stored, already held at their largest absolute values by
                // the setters.
                data.highestVelocity = highestVelocity;
                data.highestGForce = highestGForce;

                //items
                data.healthpack = healthpack;
                data.healthboost = healthboost;
                data.healthboostTTL = healthboostTTL;
                data.forcefieldTTL = forcefieldTTL;

                //extra ammo
                data.extraAmmo = extraAmmo;

                //weapon slots player owns and has loaded
                data.slot1 = slot1;
                data.slot2 = slot2;
                data.slot3 = slot3;
                data.gunSlot = gunSlot;

                //stats of all the weapons
                data.pistolFireType = pistolFireType;
                data.pistolClipCapacity = pistolClipCapacity;
                data.pistolCurrentAmmo = pistolCurrentAmmo;
                data.pistolFireRate = pistolFireRate;
                data.pistolReloadRate = pistolReloadRate;
                data.pistolDamage = pistolDamage;

                data.rifleFireType = rifleFireType;
                data.rifleClipCapacity = rifleClipCapacity;
                data.rifleCurrentAmmo = rifleCurrentAmmo;
                data.rifleFireRate = rifleFireRate;
                data.rifleReloadRate = rifleReloadRate;
                data.rifleDamage = rifleDamage;

                data.submachineFireType = submachineFireType;
                data.submachineClipCapacity = submachineClipCapacity;
                data.submachineCurrentAmmo = submachineCurrentAmmo;
                data.submachineFireRate = submachineFireRate;
                data.submachineReloadRate = submachineReloadRate;
                data.submachineDamage = submachineDamage;

                // The whole object is written as XML before the stream is closed and the container
                // disposed. That order makes the file complete before the container commits it.
                serializer.Serialize(stream, data);

                // Close the file
                stream.Close();

                // Dispose the container, to commit the change
                container.Dispose();
            }
            catch (Exception)
            {
                // The file and container are released, so later saves and loads can open them.
                if (stream != null)
                    stream.Close();
                if (container != null)
                    container.Dispose();
            }
        }
        /// <summary>
        /// The device used by the parameterless Load. It is set only through the property below,
        /// which has no getter, and Load() dereferences it, so it must be assigned before that
        /// call.
        /// </summary>
        StorageDevice storageDevice;
        public StorageDevice StorageDevice
        {
            set { storageDevice = value; }
        }
        public bool LoadingComplete
        {
            get { return loadComplete; }
        }
        public void Load()
        {
            // The flag is cleared before the read and set only after it returns. A caller checking
            // LoadingComplete sees true only after a Load() that did not throw.
            loadComplete = false;
            Load(storageDevice);
            loadComplete = true;
        }
        /// <summary>
        /// Reads savegame.sav from the same container that Save writes. With no file, or one that
        /// does not deserialize, every field keeps its current value. Unlike Save, exceptions from
        /// opening reach the caller.
        /// </summary>
        public void Load(StorageDevice device)
        {
            // Open a storage container
            IAsyncResult result = device.BeginOpenContainer("Project Windstorm", null, null);
            // Opens the container by blocking, as Save does, and with the same name, so both reach
            // the same savegame.sav.
            result.AsyncWaitHandle.WaitOne();

            StorageContainer container = device.EndOpenContainer(result);
            result.AsyncWaitHandle.Close();

            string filename = "savegame.sav";

            // Check to see whether the save exists.
            if (!container.FileExists(filename))
                // If not, don't continue.
                container.Dispose();
            else
            {
                // Open the file.
                Stream stream = container.OpenFile(filename, FileMode.Open);

                // Read the data from the file.
                XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                // Always assigned before use: either the deserialized object or, after a parse
                // failure, a fresh SaveGameData.
                SaveGameData data;
                try
                {
                    // XmlSerializer reports malformed XML as InvalidOperationException, the only
                    // exception caught here. Other exceptions reach the caller.
                    data = (SaveGameData)serializer.Deserialize(stream);
                }
                catch (InvalidOperationException)
                {
                    // A corrupt or cut-short save reads as one never written, so the file and
                    // container are still closed below and the next save replaces it.
                    data = new SaveGameData();
                }

                // Make sure the save was already created
                if (data.existed == true)
                {
                    // Fields are assigned directly, not through the properties. Saved records
                    // therefore replace the current ones even when smaller: a stored velocity of
                    // 80 becomes 60 if the file holds 60. The copy mirrors Save field for field.
                    musicVolume = data.musicVolume;
                    currentLevel = data.currentLevel;
                    levelsCompleted = data.levelsCompleted;
                    laserSight = data.laserSight;
                    xp = data.xp;
                    highestVelocity = data.highestVelocity;
                    highestGForce = data.highestGForce;

                    //items
                    healthpack = data.healthpack;
                    healthboost = data.healthboost;
                    healthboostTTL = data.healthboostTTL;
                    forcefieldTTL = data.forcefieldTTL;

                    //extra ammo
                    extraAmmo = data.extraAmmo;

                    //weapon slots player owns and has loaded
                    slot1 = data.slot1;
                    slot2 = data.slot2;
                    slot3 = data.slot3;
                    gunSlot = data.gunSlot;

                    //stats of all the weapons
                    pistolFireType = data.pistolFireType;
                    pistolClipCapacity = data.pistolClipCapacity;
                    pistolCurrentAmmo = data.pistolCurrentAmmo;
                    pistolFireRate = data.pistolFireRate;
                    pistolReloadRate = data.pistolReloadRate;
                    pistolDamage = data.pistolDamage;

                    rifleFireType = data.rifleFireType;
                    rifleClipCapacity = data.rifleClipCapacity;
                    rifleCurrentAmmo = data.rifleCurrentAmmo;
                    rifleFireRate = data.rifleFireRate;
                    rifleReloadRate = data.rifleReloadRate;
                    rifleDamage = data.rifleDamage;

                    submachineFireType = data.submachineFireType;
                    submachineClipCapacity = data.submachineClipCapacity;
                    submachineCurrentAmmo = data.submachineCurrentAmmo;
                    submachineFireRate = data.submachineFireRate;
                    submachineReloadRate = data.submachineReloadRate;
                    submachineDamage = data.submachineDamage;
                }
                // Reached whether or not existed was true, so the file and container are released
                // after every successful open.
                stream.Close();
                container.Dispose();
            }
        }
    }
}
