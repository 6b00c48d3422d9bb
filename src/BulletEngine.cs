/*
 * Keeps every bullet in one static list shared by all callers. The static Add and PlayerAdd spawn
 * bullets, and only Add also queues a sound. Both need a BulletEngine built first, because its
 * constructor creates the list and stores the texture. Update advances live bullets and drops dead
 * ones, and Draw renders whatever the list holds.
 */
#region using directives

using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace SkyDiveGame
{
    class BulletEngine
    {

        public enum WeaponType
        {
            PlaneWeapon,
            Rifle,
            Pistol,
            SubMachineGun,
            PlayerRifle,
            PlayerPistol,
            PlayerSubMachineGun
        }

        #region Fields
        static List<Bullet> bullets;
        static Texture2D texture;
        #endregion

        /// <summary>
        /// Each construction builds a new list, so creating a second engine discards every bullet
        /// held before.
        /// </summary>
        public BulletEngine( ref Texture2D spriteSheet ) {

            bullets = new List<Bullet>();

            texture = spriteSheet;
        }

        #region Public methods
        public static void Add( Vector2 position, Vector2 speed, Sounds sound, int ownerID ) {

            Bullet b = new Bullet( position, ref texture, speed, ownerID );
            bullets.Add( b );

            SoundEngine.AddSound( position, speed, sound, true );
        }
        public static void PlayerAdd( Vector2 position, Vector2 speed, int ownerID ) {
            Bullet b = new Bullet( position, ref texture, speed, ownerID );
            bullets.Add( b );
        }
        public void Clear() {
            bullets.Clear();
        }
        public void Update( float time ) {

            int n = bullets.Count;
            for ( int i = 0; i < n; i++ ) {
                if ( bullets[ i ].Alive )
                    bullets[ i ].Update( time );
                else {
                    // A dead bullet is removed without a final Update. Stepping i back and n down
                    // keeps the following bullet from being skipped.
                    bullets.RemoveAt( i-- );
                    n--;
                }
            }
        }
        public void Draw( Vector2 offset, ref SpriteBatch sb ) {

            int n = bullets.Count;
            for ( int i = 0; i < n; i++ )
                bullets[ i ].Draw( ref offset, ref sb );
        }
        /// <summary>
        /// Hands out the engine's own list, not a copy, so the caller sees later changes and can
        /// alter it.
        /// </summary>
        public void List( out List<Bullet> bulletList ) {
            bulletList = bullets;
        }
        #endregion
    }
}
