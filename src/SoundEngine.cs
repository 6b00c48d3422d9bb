/*
 * Static audio hub. The constructor loads each effect named in soundList and each song in songList
 * into static lists indexed by array position, so it must run before any static member is used.
 * AddSound maps a Sounds value to an effect index plus volume, pitch, range and looping. It then
 * either creates a positioned instance through AttenuatedSound, tracked in soundInstances, or
 * fires an InstantSound. Each Update drops stopped instances and restarts a looping song that has
 * reached its end. Music plays through MediaPlayer, with volume kept in tenths.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SkyDiveGame.Sound;
using Microsoft.Xna.Framework.Media;


namespace SkyDiveGame
{
    /// <summary>
    /// Sounds for the game
    /// </summary>
    public class SoundEngine : DrawableGameComponent
    {
        /// <summary>
        /// Filled in soundList order, so each index used in AddSound names one file; for example,
        /// 23 is the plane loop and 24 the missile launch.
        /// </summary>
        static List<SoundEffect> soundEffects;

        /// <summary>
        /// Indexed by casting a SongID to int in PlaySong, so the SongID order must follow the
        /// songList order.
        /// </summary>
        static List<Song> songs;

        /// <summary>
        /// Set only through the write-only ListenerPosition and ListenerVelocity properties, and
        /// the zero vector until then; every attenuated sound is computed against these values.
        /// </summary>
        static Vector2 listenerPosition;
        static Vector2 listenerVelocity;

        static Random random;

        private static string[] soundCueList = { "prop_planeidle", "b131" };

        /// <summary>
        /// Paths are relative to Sounds under the content root, and an entry's position is its
        /// index, so inserting an entry shifts every hard-coded index and random range in AddSound.
        /// </summary>
        private string[] soundList = { "Explosions\\Explo1", 
                                       "Explosions\\Explo2", 
                                       "Explosions\\Explo3", 
                                       "Explosions\\Explo4", 
                                       "Guns\\Fletcher\\equip",              //4
                                       "Guns\\Fletcher\\fletcher_01",
                                       "Guns\\Fletcher\\fletcher_02",
                                       "Guns\\Fletcher\\fletcher_03",
                                       "Guns\\Fletcher\\fletcher_04",
                                       "Guns\\Fletcher\\fletcher_05",
                                       "Guns\\Fletcher\\fletcher_06",        //10
                                       "Guns\\Fletcher\\reload",
                                       "Guns\\Fletcher\\dry_fire",
                                       "Hit\\Crunch\\Body_Hit_38",           //13
                                       "Hit\\Crunch\\Body_Hit_39",
                                       "Hit\\Crunch\\Body_Hit_40",
                                       "Hit\\Crunch\\Body_Hit_41",
                                       "Hit\\Crunch\\Body_Hit_42",
                                       "Hit\\Crunch\\Body_Hit_43",           //18
                                       "Whoosh\\WeirdMetalicSelect",         //19
                                       "Menu\\impact-013",
                                       "Menu\\UI_Clicks14",
                                       "Menu\\ScrollE",
                                       "Plane/b131",
                                       "Missile/Missle_Launch"
                                       };

        private string[] songList = {
                                        "1",
                                        "2",
                                        "3",
                                        "4"
                                    };

        static SongID currentSongID = SongID.SongOne;
        static Song currentSong = null;
        static bool loopSong = false;


        /// <summary>
        /// Volume in tenths: MediaPlayer receives musicVolume * 0.1, so 3 gives 0.3 and 10 gives
        /// full volume.
        /// </summary>
        static int musicVolume = 3;
        static bool playCues = true;

        /// <summary>
        /// Only attenuated instances are tracked here; deadPool is scratch space reused on each
        /// Update for the indices of stopped instances.
        /// </summary>
        static List<SoundEffectInstance> soundInstances;
        static List<int> deadPool;

        /// <summary>
        /// Set true at the end of the constructor, after all effects and songs have loaded.
        /// </summary>
        public static bool loaded = false;

        public SoundEngine(Game game) : base(game) 
        {
            random = new Random();
            soundEffects = new List<SoundEffect>();

            for(int i = 0; i < soundList.Length; i++)
                soundEffects.Add(game.Content.Load<SoundEffect>("Sounds\\" + soundList[i]));

            songs = new List<Song>();

            for (int i = 0; i < songList.Length; i++)
                songs.Add(game.Content.Load<Song>("Songs\\" + songList[i]));

            soundInstances = new List<SoundEffectInstance>();

            deadPool = new List<int>();

            loaded = true;
        }

        protected override void LoadContent()
        {
            MediaPlayer.Volume = musicVolume * 0.1f;
            base.LoadContent();
        }

        /// <summary>
        /// Update the sounds
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            //update all the sound effect instances
            deadPool.Clear();
            
            int instanceIndex = 0;

            foreach (SoundEffectInstance instance in soundInstances)
            {
                if (instance.State == SoundState.Stopped) deadPool.Add(instanceIndex);
                instanceIndex++;
            }

            // Removal runs from the highest index down. With stopped instances at 1 and 3,
            // removing 3 first leaves 1 in place, whereas removing 1 first would shift the other
            // one to 2.
            for (int i = deadPool.Count - 1; i > -1; i--)
                soundInstances.RemoveAt(deadPool[i]);

            // As well as MediaPlayer.IsRepeating, a looping song is restarted here once its play
            // position reaches its duration; currentSong is always set by then, because only
            // PlaySong and PlaySoftSong make loopSong true.
            if (loopSong && MediaPlayer.PlayPosition >= currentSong.Duration)
                PlaySong(currentSongID, true);

            base.Update(gameTime);
        }


        public static void Clear()
        {
            // Looped instances are stopped at once; the others are only dropped from tracking and
            // left to finish.
            foreach (SoundEffectInstance instance in soundInstances)
            {
                if (instance.IsLooped) instance.Stop(true);
            }

            soundInstances.Clear();
        }


        /// <summary>
        /// Update a sound effect instance
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="position"></param>
        /// <param name="velocity"></param>
        /// <param name="originalVolume"></param>
        /// <param name="originalPitch"></param>
        /// <param name="soundDist"></param>
        public static void UpdateInstance(ref SoundEffectInstance instance,
                                           Vector2 position,
                                           Vector2 velocity,
                                           float originalVolume,
                                           float originalPitch,
                                           SoundDistance soundDist)
        {
            // Callers pass back the volume, pitch and distance that AddSound returned through its
            // out parameters; the listener state is whatever was last assigned.
            AttenuatedSound.UpdateSound(position, velocity,
                listenerPosition, listenerVelocity,
                originalVolume, originalPitch,
                soundDist, ref instance);
        }

        /// <summary>
        /// The loop argument sets whether the song repeats.
        /// </summary>
        public static void PlaySong(SongID song, bool loop)
        {
            // A song already set is stopped first; currentSong is then replaced and is never reset
            // to null.
            if (currentSong != null)
                MediaPlayer.Stop();


            currentSongID = song;
            currentSong = songs[(int)song];

            MediaPlayer.Volume = musicVolume * 0.1f;
            MediaPlayer.Play(currentSong);
            MediaPlayer.IsRepeating = loop;

            loopSong = loop;
        }
        public static void PlaySoftSong(SongID song, bool loop)
        {
            // Starts music only if no song has ever been set, since currentSong is never cleared,
            // not even by StopSong; after any PlaySong call this returns at once. It repeats
            // whatever loop value is passed.
            if (currentSong != null)
                return;


            currentSongID = song;
            currentSong = songs[(int)song];

            MediaPlayer.Volume = musicVolume * 0.1f;
            MediaPlayer.Play(currentSong);
            MediaPlayer.IsRepeating = true;

            loopSong = true;
        }
        public static void StopSong()
        {
           // Stops playback but keeps currentSong, currentSongID and loopSong, so a later
           // MusicVolume change made while stopped replays the same song.
           if(currentSong != null)
            MediaPlayer.Stop();
        }

        /// <summary>
        /// The defaults are full volume, no pitch shift, medium range and no loop, and an unmatched
        /// Sounds value leaves effect null. volume, pitch and soundDistance are returned so that
        /// the caller can keep feeding them to UpdateInstance.
        /// </summary>
        public static void AddSound(Vector2 position, Vector2 velocity, Sounds sound,
                                    bool attenuated, out SoundEffectInstance instance,
                                    out float volume, out float pitch, out SoundDistance soundDistance)
        {
            volume = 1.0f;
            pitch = 0.0f;
            SoundEffect effect;
            bool loop = false;
            soundDistance = SoundDistance.Medium;

            switch (sound)
            {

                case Sounds.Rifle:
                    effect = soundEffects[5];
                    soundDistance = SoundDistance.Medium;
                    break;
                case Sounds.Explosion:
                    // The upper bound of Next is exclusive, so this picks one of indices 0 to 3,
                    // the four explosions.
                    effect = soundEffects[random.Next(0, 4)];
                    volume = 1f;
                    soundDistance = SoundDistance.VeryLong;
                    break;
                case Sounds.FletcherEquip:
                    effect = soundEffects[4];
                    soundDistance = SoundDistance.Short;
                    break;
                case Sounds.FletcherFire:
                    // Indices 5 to 10, the six fletcher shots.
                    effect = soundEffects[random.Next(5, 11)];
                    volume = 0.1f;
                    pitch = -0.6f;
                    soundDistance = SoundDistance.Medium;
                    break;
                case Sounds.FletcherReload:
                    effect = soundEffects[11];
                    volume = 0.4f;
                    soundDistance = SoundDistance.Short;
                    break;
                case Sounds.FletcherDryFire:
                    effect = soundEffects[12];
                    soundDistance = SoundDistance.Short;
                    break;
                case Sounds.Punch:
                    // Indices 13 to 18, the six body hits.
                    effect = soundEffects[random.Next(13, 19)];
                    volume = 0.8f;
                    pitch = -0.1f;
                    soundDistance = SoundDistance.Short;
                    break;
                case Sounds.SmallBulletWhoosh:
                    effect = soundEffects[19];
                    volume = 1;
                    // NextDouble lies in [0, 1), so each whoosh is pitched from 0 up to just under
                    // 1 and never lower.
                    pitch = (float)random.NextDouble();
                    soundDistance = SoundDistance.Short;
                    break;
                case Sounds.MissionStart:
                    effect = soundEffects[20];
                    break;
                case Sounds.MenuSelect:
                    effect = soundEffects[21];
                    break;
                case Sounds.MenuExit:
                    effect = soundEffects[22];
                    break;
                case Sounds.Plane:
                    effect = soundEffects[23];
                    volume = 0.5f;
                    soundDistance = SoundDistance.Long;
                    // The only looped sound: when attenuated it stays in soundInstances until it
                    // is stopped, and Clear stops it.
                    loop = true;
                    break;
                case Sounds.MissileLaunch:
                    effect = soundEffects[24];
                    volume = 0.5f;
                    soundDistance = SoundDistance.Medium;
                    break;
                default:
                    effect = null;
                    break;

            }

            // instance stays null unless an attenuated sound is created, so callers of the
            // non-attenuated path receive null.
            instance = null;

            if (attenuated)
            {
                AttenuatedSound.CreateSound(
                    position, velocity,
                    listenerPosition, listenerVelocity,
                    ref effect,
                    volume, pitch, loop,
                    soundDistance, out instance);

                if (instance != null) soundInstances.Add(instance);
            }
            else
                new InstantSound(ref effect, volume, pitch);



        }

        /// <summary>
        /// Overload that discards the instance and base values, for one-off sounds that are never
        /// updated.
        /// </summary>
        public static void AddSound(Vector2 position, Vector2 velocity, Sounds sound, bool attenuated)
        {
            SoundEffectInstance instance;
            float volume, pitch;
            SoundDistance soundDistance;

            AddSound(position, velocity, sound, attenuated, out instance, out volume, out pitch, out soundDistance);

        }

        public static Vector2 ListenerPosition { set { listenerPosition = value; } }
        public static Vector2 ListenerVelocity { set { listenerVelocity = value; } }

        /// <summary>
        /// Setting the volume also restarts the current song with its last loop flag if MediaPlayer
        /// has stopped, for example after StopSong or after a song ends without repeating.
        /// </summary>
        public static int MusicVolume { get { return musicVolume; } set { musicVolume = value; MediaPlayer.Volume = musicVolume * 0.1f; if (MediaPlayer.State == MediaState.Stopped) PlaySong(currentSongID, loopSong); } }

        /// <summary>
        /// Reads and writes only MediaPlayer.IsRepeating; loopSong is left untouched, so the
        /// restart in Update still follows the value last given to PlaySong.
        /// </summary>
        public static bool MusicLoop { get { return MediaPlayer.IsRepeating; } set { MediaPlayer.IsRepeating = value; } }


    }

}
