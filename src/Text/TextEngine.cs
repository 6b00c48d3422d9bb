/*
 * Draws on-screen text through six text modules kept in one static list. The static Add, AddCustom
 * and Clear methods pick a module by casting a TextModuleID to a list index, so they need an
 * engine built first to create the list. As a game component, Update passes each module the frame
 * time, and Draw renders every module within one sprite batch.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace SkyDiveGame.Text {
    internal sealed class TextEngine : DrawableGameComponent {
        public TextEngine( Game game )
            : base( game ) {

            modules = new List<TextModule>();

            TextModule hudTop = new TextModule( new Vector2( 1100f, 400f ), Color.DarkGray, 3, 3 );
            TextModule hudBottom = new TextModule( new Vector2( 600f, 700f ), Color.LightGray, 3, 3 );
            TextModule warning = new TextModule( new Vector2( 1000f, 900f ), Color.Gray, 10, 1 );
            TextModule intro = new TextModule( GameStateManagementGame.needsRescaling ?new Vector2(200, 600):new Vector2( 100f, 850f ), Color.White, 3, 10 );
            TextModule dragon = new TextModule( new Vector2( 1350f, 840f ), Color.LimeGreen, 2, 5 );
            TextModule custom = new TextModule( Vector2.Zero, Color.White, 2, 25 );

            // Add uses the TextModuleID value as the list index, so this order decides which
            // module each ID reaches; custom sits last.
            modules.Add( hudTop );
            modules.Add( hudBottom );
            modules.Add( warning );
            modules.Add( intro );
            modules.Add( dragon );
            modules.Add( custom );
        }
        protected override void LoadContent() {

            spriteBatch = new SpriteBatch( Game.GraphicsDevice );
            font = Game.Content.Load<SpriteFont>( Settings.FontPath + "HUD" );

            base.LoadContent();
        }

        public static void Add( string text, TextModuleID moduleID ) {
            modules[ (int)moduleID ].Add( text );
        }
        public static void AddCustom( string text, Vector2 position ) {
            modules[ (int)TextModuleID.Custom ].AddCustom( text, position );
        }
        public static void ClearModule( TextModuleID moduleID ) {
            modules[ (int)moduleID ].Clear();
        }
        public static void ClearAll() {
            foreach ( TextModule module in modules )
                module.Clear();
        }

        #region implement methods

        public override void Update( GameTime gameTime ) {
            // TimeSpan.Milliseconds is only the millisecond part of the elapsed time. A 1.2 s
            // frame passes 200, and a 16.7 ms frame passes 16.
            float time = gameTime.ElapsedGameTime.Milliseconds;
            foreach ( TextModule module in modules )
                module.Update( time );

            base.Update( gameTime );
        }
        public override void Draw( GameTime gameTime ) {
            // Immediate mode draws each call as it is made, so modules later in the list are drawn
            // over earlier ones.
            spriteBatch.Begin( SpriteSortMode.Immediate, BlendState.AlphaBlend );
            foreach ( TextModule module in modules )
                module.Draw( ref spriteBatch, ref font );
            spriteBatch.End();
            base.Draw( gameTime );
        }
        #endregion

        /// <summary>
        /// Static and reassigned by every constructor call, so building a second engine replaces
        /// the modules that the static methods reach.
        /// </summary>
        private static List<TextModule> modules;
        private SpriteFont font;
        private SpriteBatch spriteBatch;
    }
}
