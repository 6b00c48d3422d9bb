/*
 * Sets up mission two. The constructor fixes the sky, light and cloud settings. LoadContent places
 * the player's plane and a second crate plane, queues the timed opening lines and starts music.
 * Once startDropping is true, Update runs a paced spawn loop. Its first tick drops the player and
 * registers two objectives, each closed by a Trigger on a player counter; each later tick drops
 * another crate with its chute opening handed to a Trigger. The camera follows the crate plane
 * until the player exists, then follows the player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using SkyDiveGame.Text;

namespace SkyDiveGame
{
    /// <summary>
    /// Melee training mission with crates dropped from a second plane.
    /// </summary>
    class Mission02 : GameplayScreen
    {
        private Plane crateDropPlane;
        Texture2D crateTexture;

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public Mission02()
        {
            // Stored on the player profile so that the pause menu's restart option rebuilds this
            // same mission through its case 2.
            GameStateManagementGame.PlayerOneID.CurrentMission = 2;

            //Atmosphere effects
            addGodRays = true;
            intensity = 0.4f;
            sunHeight = 5000;
            sunXpos = 0.85f;

            AmbientLight = 0.75f;
            skyColor = Color.OrangeRed;

            cloudLayer1 = 8000;
            cloudLayer2 = 6000;
            cloudDensity1 = 40;
            cloudDensity2 = 80;

            particles = 0;
            
        }

        public override void LoadContent()
        {
            base.LoadContent();

            mainCamera.SetElevationMin(-10);

            plane = new Plane(new Vector2(-1000, -12000), 0, ref fullSpriteSheetTexture);
            plane.Thrust = 0.01f;
            plane.MaxSpeed = 5.5f;
            env.Add(plane);

            crateDropPlane = new Plane(new Vector2(-1300, -11000), 0, ref fullSpriteSheetTexture);
            crateDropPlane.Thrust = 0.01f;
            crateDropPlane.MaxSpeed = 5.5f;
            env.Add(crateDropPlane);

            // Follow takes an index into env, so the plane is added to env before its index is
            // looked up.
            mainCamera.Follow = env.IndexOf(crateDropPlane);

            ScreenManager.GetBackground(0, out bgTexture1);
            ScreenManager.GetBackground(1, out bgTexture2);
            ScreenManager.GetBackground(2, out bgTexture3);
            ScreenManager.GetBackground(3, out bgTexture4);
            ScreenManager.GetBackground(4, out bgTexture5);

            crateTexture = content.Load<Texture2D>("Crate");

            // StartDropping is handed to a Trigger with 11000; the drop loop in Update does
            // nothing until startDropping is true.
            new Trigger<Plane>(StartDropping, game, 11000f);

            //Dialogue
            dialogueTimeQueue.Enqueue(2000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Do I really need to do this?", TextModuleID.ActorTwo));
            
            dialogueTimeQueue.Enqueue(4000);
            dialogueTextQueue.Enqueue(new DialogueStruct("You sure do cold turnip.", TextModuleID.ActorOne));
            
            dialogueTimeQueue.Enqueue(6000);
            dialogueTextQueue.Enqueue(new DialogueStruct("We all had to do it so just get it over with.", TextModuleID.ActorOne));
            
            dialogueTimeQueue.Enqueue(8000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Jumping in 3", TextModuleID.ActorTwo));
            
            dialogueTimeQueue.Enqueue(9000);
            dialogueTextQueue.Enqueue(new DialogueStruct("2", TextModuleID.ActorTwo));
            
            dialogueTimeQueue.Enqueue(10000);
            dialogueTextQueue.Enqueue(new DialogueStruct("1", TextModuleID.ActorTwo));

            SoundEngine.PlaySong(SongID.SongThree, false);
            
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (!IsActive) return;

            if (startDropping)
            {
                // Paces the spawns: a tick runs only once dropTime exceeds 0.5 (500 after the
                // ×1000 scale), and dropTime is then reset to 0.
                if (dropTime * 1000 > 500)
                {
                    dropTime = 0;

                    // Runs once: counter moves from 0 to 1 here, so the player spawn and the
                    // objective setup never repeat.
                    if (counter == 0)
                    {
                        SpawnPlayer(ref plane, 90);
                        counter++;
                        mainCamera.Follow = env.IndexOf(player);

                        Objective currentObjective;

                        // The two objectives are completed by Triggers on player counters, melee
                        // fights won reaching 2 and chutes cut reaching 1; with
                        // objectivesRequiredForComplete at 2, both are needed.
                        AddObjective("Destroy ", true, out currentObjective, player.MeleeFightsWon, 2, " crates with melee");
                        new Trigger<Player>(currentObjective.SetComplete, game, player.MeleeFightsWon, 2f, Comparison.GreaterThanOrEqualTo);

                        AddObjective("Cut one parachute from a crate", out currentObjective);
                        new Trigger<Player>(currentObjective.SetComplete, game, player.ChutesCut, 1f, Comparison.GreaterThanOrEqualTo);

                        objectivesRequiredForComplete = 2;
                    }

                    // counter is post-incremented on every tick after the first, so crates drop
                    // while it reads 1 through 49. That gives 49 crates, the first in the same
                    // tick as the player. After that counter keeps rising but no crate spawns.
                    if (counter > 0 && counter++ < 50)
                    {
                        Paratrooper crate;

                        SpawnParatrooper(ref crateDropPlane, ref crateTexture, 1, 120, 2,out crate);
                        crate.OverrideAnimation();
                        // OpenChute is handed to a Trigger with 10000 instead of being called now;
                        // the chute-cutting objective works on chutes that are already open.
                        new Trigger<Paratrooper>(crate.OpenChute, game, 10000);
                    }

                }
            }
        }

        /// <summary>
        /// Lets the game screen draw itself.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        #endregion
    }
}
