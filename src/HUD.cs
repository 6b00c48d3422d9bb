/*
 * Draws the on-screen readouts for one paratrooper over a background panel: altitude, health, a
 * selectable gauge, item slots with the active item's name and ammo, XP and an aiming reticle. The
 * constructor loads fonts and textures and lays out every position from the screen width and the
 * rescaling flag. Update copies altitude and health from the trooper. Draw shows those cached
 * values but reads items and gauge values straight from the trooper. SetAltitude replaces the
 * tracked altitude for a single Update.
 */
#region using directives

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion

namespace SkyDiveGame
{
    class HUD
    {
        /// <summary>
        /// Chooses which reading DrawCustom shows on the row below altitude; the field default is
        /// Velocity.
        /// </summary>
        public enum CustomGuage
        {
            Velocity,
            Acceleration,
            GForce,
            Timer,
        }

        #region Fields
        float health;
        float maxHealth;
        float altitude;

        Paratrooper trooper;

        SpriteFont font;
        SpriteFont XPFont;

        Vector2 offset;
        Vector2 altitudePos;
        Vector2 healthPos;
        Vector2 itemPos;

        Vector2 itemsOffset;

        Vector2 xpPos;

        /// <summary>
        /// Every DrawString uses this origin, which moves text 30 px left and 3 px down from its
        /// position (scaled by 0.6 for the XP text).
        /// </summary>
        Vector2 FontOrigin;

        Vector2 reticlePos;

        Vector2 playerPos;

        Texture2D itemBackground;
        Texture2D hudBackground;

        Texture2D reticleTexture;

        List<Rectangle> itemRects;
        List<Texture2D> HUDIcons;

        Rectangle HUDrect;
        Rectangle reticleRect;

        /// <summary>
        /// Source rectangle: the 64x64 top-left region of each icon texture.
        /// </summary>
        Rectangle itemRectangle = new Rectangle( 0, 0, 64, 64 );

        int actualScreenHeight;
        int actualScreenWidth;

        CustomGuage custom = CustomGuage.Velocity;

        /// <summary>
        /// Set by SetAltitude and cleared by the next Update, so an override lasts exactly one
        /// Update.
        /// </summary>
        bool overrideAlt = false;
        #endregion

        public HUD( ref ContentManager content, Paratrooper trooper ) {

            this.trooper = trooper;

            font = content.Load<SpriteFont>( Settings.FontPath + @"digital" );
            XPFont = content.Load<SpriteFont>( Settings.FontPath + @"gamefont" );
            // Row spacing for the text block. The rows are health at 20, altitude at 40, the
            // custom gauge at 60, the item name at 80 and the ammo at 100, each shifted by
            // itemsOffset.
            font.LineSpacing = 20;

            actualScreenHeight = (int)GameStateManagementGame.ActualScreenSize.Y;
            actualScreenWidth = (int)GameStateManagementGame.ActualScreenSize.X;

            // set the offset vector2 so that the position is relative to the screen
            offset = new Vector2(
                            150,
                            (int)( GameStateManagementGame.ActualScreenSize.Y / 2.5f ) );

            // Added to each text row position: x moves 261 px left, and y moves down 109 px when
            // rescaling or 69 px otherwise.
            itemsOffset = new Vector2(-261, (GameStateManagementGame.needsRescaling ?109:69));

            // item background texture
            itemBackground = content.Load<Texture2D>( Settings.ImagePath + @"ItemBackground" );
            hudBackground = content.Load<Texture2D>( Settings.ImagePath + @"hud_bkg" );

            itemRects = new List<Rectangle>();

            reticleTexture = content.Load<Texture2D>( Settings.ImagePath + "reticle" );

            // DrawItem indexes this list by each item's IconID, so the order of these Adds must
            // match the IconID values.
            HUDIcons = new List<Texture2D>();
            HUDIcons.Add( content.Load<Texture2D>( Settings.ImagePath + @"HUDImages//HealthPack" ) );
            HUDIcons.Add( content.Load<Texture2D>( Settings.ImagePath + @"HUDImages//HealthBoost" ) );
            HUDIcons.Add( content.Load<Texture2D>( Settings.ImagePath + @"HUDImages//ForceField" ) );
            HUDIcons.Add( content.Load<Texture2D>( Settings.ImagePath + "Pistol" ) );
            HUDIcons.Add( content.Load<Texture2D>( Settings.ImagePath + "Rifle" ) );
            HUDIcons.Add( content.Load<Texture2D>( Settings.ImagePath + "Submachine" ) );

            reticlePos = new Vector2( 0, 0 );

            playerPos = new Vector2( 0, 0 );

            // set up the item positions and rectangles
            int xpos = GameStateManagementGame.needsRescaling ? ( GameplayScreen.ScreenWidth - 110 ) : ( GameplayScreen.ScreenWidth - 69 );
            int ypos = GameStateManagementGame.needsRescaling ? 50 : 10;
            int offsetx = 0;

            reticleRect = new Rectangle( 0, 0, 3, 3 );
            HUDrect = new Rectangle( 0, 0, 242, 124 );

            // One 64x64 slot per unit of item capacity, laid right to left 69 px apart. With
            // ScreenWidth 1280 and no rescaling, slots start at x 1211, 1142, 1073 and so on.
            // DrawItem indexes this list up to ItemCount, so ItemCount must not exceed
            // ItemCapacity.
            for ( int i = 0; i < trooper.ItemCapacity; i++ ) {
                itemRects.Add( new Rectangle( xpos - offsetx, ypos, 64, 64 ) );

                offsetx += 69;
            }

            healthPos = new Vector2( GameplayScreen.ScreenWidth + 60, font.LineSpacing ) + itemsOffset;
            altitudePos = new Vector2( GameplayScreen.ScreenWidth + 60, font.LineSpacing * 2 ) + itemsOffset;
            itemPos = new Vector2( GameplayScreen.ScreenWidth + 60, font.LineSpacing * 4 ) + itemsOffset;
            xpPos = GameStateManagementGame.needsRescaling ? new Vector2( 120, GameplayScreen.ScreenHeight - 120 ) : new Vector2( 50, GameplayScreen.ScreenHeight - 60 );
            FontOrigin = new Vector2( 30, -3 );

            // Negating Y turns a negative Y into a positive altitude: a trooper at Y -22100 starts
            // at altitude 22100.
            altitude = -trooper.Position.Y;
            health = trooper.TotalHealth;
            maxHealth = trooper.MaxHealth;
        }

        #region Properties
        public Vector2 ReticleDir {
            get { return reticlePos; }
            set { reticlePos = value; }
        }
        public Vector2 PlayerPos {
            get { return playerPos; }
            set { playerPos = value; }
        }
        public CustomGuage Guage {
            get { return custom; }
            set { custom = value; }
        }
        #endregion

        #region Public methods
        public void SetAltitude( float alt ) {
            altitude = alt;
            overrideAlt = true;
        }
        /// <summary>
        /// After SetAltitude(500), the next Update keeps 500 and clears the flag, and the Update
        /// after that goes back to the trooper's position.
        /// </summary>
        public void Update( float time ) {

            if ( overrideAlt )
                overrideAlt = false;
            else
                altitude = -trooper.Position.Y;

            health = trooper.TotalHealth;
        }
        /// <summary>
        /// The reticle is placed with the offset parameter, which hides the field of the same name.
        /// </summary>
        public void Draw( ref Vector2 offset, ref SpriteBatch sb ) {

            DrawAltitude( ref sb );
            DrawHealth( ref sb );
            DrawItem( ref sb );
            DrawCustom( ref sb );

            // XP and the reticle appear only while health is positive and the active item is a
            // firearm. The reticle sits 100 px along ReticleDir from the player: a direction of
            // (0.6, -0.8) places it 60 px right and 80 px up. Its 3x3 source is drawn at scale 2,
            // so it appears 6x6.
            if ( health > 0 && trooper.ActiveItem != null && trooper.ActiveItem.CarryType == CarryType.Firearm ) {
                DrawXP( ref sb );

                // draw reticle
                Vector2 pos = playerPos + offset + ( reticlePos * 100 );

                sb.Draw( reticleTexture, pos, reticleRect, Color.White, 0, new Vector2( 0, 0 ), 2, SpriteEffects.None, 0.06f );
            }

            // The panel is drawn every frame at 242x124, the same size as HUDrect. Its top edge is
            // 125 with rescaling or 85 without, which is 16 px above the text rows' y offset in
            // both cases.
            sb.Draw( hudBackground, new Rectangle( GameplayScreen.ScreenWidth - 239, GameStateManagementGame.needsRescaling ? 125 : 85, 242, 124 ), HUDrect, Color.White, 0, new Vector2( 0, 0 ), SpriteEffects.None, 0.6f );
        }
        #endregion

        #region Private methods
        void DrawHealth( ref SpriteBatch sb ) {
            string s = "Health: " + Math.Round( health );

            sb.DrawString( font, s, healthPos, Color.Black, 0f, FontOrigin, 1f, SpriteEffects.None, 0.5f );
        }
        void DrawAltitude( ref SpriteBatch sb ) {
            // Shows a tenth of the altitude value, so 22100 displays as "2210 m".
            string s = "Altitude: " + Math.Round( altitude * .1f ) + " m";

            sb.DrawString( font, s, altitudePos, Color.Black, 0, FontOrigin, 1f, SpriteEffects.None, .5f );
        }
        void DrawCustom( ref SpriteBatch sb ) {

            string s;

            switch ( custom ) {
                case CustomGuage.Acceleration:
                    s = "Accel: " + Math.Round( trooper.Acceleration.Y ) + " m/s/s";
                    break;
                case CustomGuage.Velocity:
                    s = "Velocity: " + Math.Round( trooper.Velocity.Y ) + " m/s";
                    break;
                case CustomGuage.GForce:

                    // Shows one decimal place. The rounding can carry into the whole number, away
                    // from zero: g = 1.96 gives n = 1, and 9.6 rounds to 10, so the display becomes
                    // "2.0 g". The sign is written apart, as n is 0 for -1 < g < 0.
                    float g = trooper.Acceleration.Y / Environment.trueGravity;
                    int n = (int)g;
                    int a = Math.Abs( (int)Math.Round( ( g - n ) * 10 ) );
                    if ( a == 10 ) {
                        n += Math.Sign( g );
                        a = 0;
                    }
                    // For g = -0.5, n is 0 and a is 5, so the second sign test writes "-0.5 g".
                    // For g = -0.04, a rounds to 0 and the text is "0.0 g" with no sign.
                    s = "G-Force: " + ( n < 0 || ( g < 0 && a > 0 ) ? "-" : "" ) + Math.Abs( n ) + "." + a + " g";

                    break;
                case CustomGuage.Timer:
                    // TotalTime is divided by 1000 and truncated, not rounded: 12999 shows "12 s".
                    s = "Time: " + (int)( GameplayScreen.TotalTime / 1000f ) + " s";
                    break;
                // Reached only by values outside the four named ones, which draw an empty line.
                default:
                    s = "";
                    break;
            }

            sb.DrawString( font, s, altitudePos + new Vector2( 0, font.LineSpacing ), Color.Black, 0, FontOrigin, 1f, SpriteEffects.None, .5f );
        }
        void DrawXP( ref SpriteBatch sb ) {
            string s = "XP " + GameStateManagementGame.PlayerOneID.XP;

            sb.DrawString( XPFont, s, xpPos, Color.Black, 0, FontOrigin, .6f, SpriteEffects.None, .5f );
        }
        void DrawItem( ref SpriteBatch sb ) {

            // Slots are drawn for indexes below ItemCount, and empty (null) slots are skipped. The
            // active slot is tinted light blue, and the others are drawn white with alpha 25, so
            // they look faint.
            for ( int i = 0; i < trooper.ItemCount; i++ ) {
                if ( trooper.ItemAt( i ) != null ) {
                    // if its active
                    if ( i == trooper.ActiveItemIndex ) {
                        sb.Draw( HUDIcons[ trooper.ItemAt( i ).IconID ], itemRects[ i ], itemRectangle, Color.LightBlue, 0, new Vector2( 0, 0 ), SpriteEffects.None, .05f );
                    }
                    else {
                        sb.Draw( HUDIcons[ trooper.ItemAt( i ).IconID ], itemRects[ i ], itemRectangle, new Color( 255, 255, 255, 25 ), 0, new Vector2( 0, 0 ), SpriteEffects.None, .05f );
                    }
                }
            }

            // draw item name
            if ( trooper.ActiveItem == null )
                return;

            string s = trooper.ActiveItem.Name;

            sb.DrawString( font, s, itemPos, Color.Black, 0, FontOrigin, 1f, SpriteEffects.None, .5f );

            // Only firearms get the extra ammo line. The cast to Gun relies on every item
            // reporting CarryType.Firearm being a Gun.
            switch ( trooper.ActiveItem.CarryType ) {
                case CarryType.Firearm:
                    DrawGun( ref sb, itemPos, (Gun)trooper.ActiveItem );
                    break;
                default:
                    break;
            }
        }
        void DrawGun( ref SpriteBatch sb, Vector2 startPos, Gun gun ) {

            string s = gun.CurrentClip + " / " + gun.Ammo;

            // Subtracting this negative offset moves the text down one line, from the item-name
            // row to the row below it, where it shows e.g. "12 / 48".
            Vector2 offset = new Vector2( 0, -font.LineSpacing );

            startPos -= offset;

            sb.DrawString( font, s, startPos, Color.Black, 0, FontOrigin, 1f, SpriteEffects.None, .5f );
        }
        #endregion
    }
}
