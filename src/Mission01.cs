/*
 * Scripts the first gameplay mission on top of GameplayScreen. The constructor sets the sky, cloud
 * and lighting values. LoadContent places the plane and has the camera follow it, loads five
 * backgrounds and fills the paired dialogue time and text queues. Update runs each frame. At 13.5
 * s it throws out one extra paratrooper and rewards the player if that paratrooper's chute opens.
 * From 22 s it drops a jumper every 0.3 s, releases the player on count 12 and sets up the landing
 * objective.
 */
namespace SkyDiveGame
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using SkyDiveGame.Text;

    class Mission01 : GameplayScreen
    {
        /// <summary>
        /// One-shot flag, so the thrown-out paratrooper is spawned only once.
        /// </summary>
        private bool manThrownOut = false;

        public Mission01()
        {
            // Stores the mission number on the player-one record.
            GameStateManagementGame.PlayerOneID.CurrentMission = 1;

            addGodRays = true;
            sunHeight = 8100;
            sunXpos = 0.77f;
            AmbientLight = 0.9f;
            skyColor = Color.Orange;
            cloudLayer1 = 8000.0f;
            cloudLayer2 = 6000.0f;
            cloudDensity1 = 50.0f;
            cloudDensity2 = 100.0f;
            starBrightness = 0.0f;
            particles = 0;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // Sets the camera floor from -10, scaled and offset by SetElevationMin.
            mainCamera.SetElevationMin(-10);

            plane = new Plane(new Vector2(-1000.0f, -13000.0f), 0.0f, ref fullSpriteSheetTexture);
            plane.Thrust = 0.01f;
            plane.MaxSpeed = 5.5f;
            plane.Depth = NextPlaneDepth();
            env.Add(plane);
            // The camera follows the plane by its index in env until the player is dropped.
            mainCamera.Follow = env.IndexOf(plane);

            #region Retrieve Background

            ScreenManager.GetBackground(0, out bgTexture1);
            ScreenManager.GetBackground(1, out bgTexture2);
            ScreenManager.GetBackground(2, out bgTexture3);
            ScreenManager.GetBackground(3, out bgTexture4);
            ScreenManager.GetBackground(4, out bgTexture5);

            #endregion

            #region Dialogue Queue

            
            // Times and texts are queued in pairs, so each time must be enqueued next to its text
            // and in the same order; times are milliseconds and rise through the script.
            dialogueTimeQueue.Enqueue(1000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Ok fresh spinach", TextModuleID.ActorOne));

            dialogueTimeQueue.Enqueue(1500);
            dialogueTextQueue.Enqueue(new DialogueStruct("and brussel sprouts-", TextModuleID.ActorOne));

            dialogueTimeQueue.Enqueue(3000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Yo yoyoyooyoyoo!!!!", TextModuleID.ActorTwo));

            dialogueTimeQueue.Enqueue(3500);
            dialogueTextQueue.Enqueue(new DialogueStruct("..........", TextModuleID.ActorOne));

            dialogueTimeQueue.Enqueue(5000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Moving along...", TextModuleID.ActorOne));

            dialogueTimeQueue.Enqueue(7000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Today we're off to do a basic rip", TextModuleID.ActorOne));
            
            dialogueTimeQueue.Enqueue(8000);
            dialogueTextQueue.Enqueue(new DialogueStruct("and fall exercise to keep us frosty.", TextModuleID.ActorOne));

            dialogueTimeQueue.Enqueue(10000);
            dialogueTextQueue.Enqueue(new DialogueStruct("That is, all of us except this man", TextModuleID.ActorOne));

            dialogueTimeQueue.Enqueue(11000);
            dialogueTextQueue.Enqueue(new DialogueStruct("who speaks out of turn.", TextModuleID.ActorOne));

            dialogueTimeQueue.Enqueue(12000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Cap'n?", TextModuleID.ActorTwo));
            

            string s = "AAAAAaaaaaaaahhhhhhhh!!!";
            int length = s.Length;
            Vector2 offset = -Vector2.One;

            // Must match the 13500 ms spawn check in Update, so the scream starts as the man
            // leaves the plane.
            int manStartTime = 13500;
            for (int i = 0; i < length; i++)
            {
                // Shows one character every 150 ms; the third character (i = 2) appears at 13500 +
                // 300 = 13800.
                dialogueTimeQueue.Enqueue(manStartTime + (i * 150));
                dialogueTextQueue.Enqueue(new DialogueStruct(s.Substring(i, 1), TextModuleID.Custom, offset));
            }

            dialogueTimeQueue.Enqueue(17000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Now that he's learned his lesson", TextModuleID.ActorOne));

            dialogueTimeQueue.Enqueue(18000);
            dialogueTextQueue.Enqueue(new DialogueStruct("we may begin ours", TextModuleID.ActorOne));

            dialogueTimeQueue.Enqueue(19000);
            dialogueTextQueue.Enqueue(new DialogueStruct("*softly* aaaahh", TextModuleID.ActorTwo));



            dialogueTimeQueue.Enqueue(21000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Let's jump!", TextModuleID.ActorOne));

            #endregion

            SoundEngine.PlaySong(SongID.SongTwo, false);
        }

        private void SaveMansLife()
        {
            // Runs from the chute trigger and queues the reply with time 0, behind any dialogue
            // entries still waiting.
            player.AddExperience(1000);
            dialogueTimeQueue.Enqueue(0);
            dialogueTextQueue.Enqueue(new DialogueStruct("Thanks", TextModuleID.Custom, -Vector2.One));
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // Mission logic is skipped while the screen is inactive, but base.Update still runs.
            if (!IsActive)
                return;

            Paratrooper para;
            if (!manThrownOut && TotalTime > 13500)
            {
                SpawnParatrooper(ref plane, 0, out para);
                para.Color = Color.DarkGray;
                SetCustomFollow(env.IndexOf(para));
                para.SetDiveState(Paratrooper.FallingState.FreefallExtra);
                // Calls SaveMansLife once the paratrooper's chute-open value equals 1.0.
                new Trigger<Paratrooper>(SaveMansLife, game, para.GetChuteOpenFloat, 1.0f, Comparison.EqualTo);

                manThrownOut = true;
            }

            // After 22 seconds, drop a jumper every 0.3 seconds
            if (TotalTime > 22000 && dropTime * 1000 > 300.0f)
            {
                dropTime = 0;
                // On count 12, drop the player instead of a paratrooper
                if (counter == 12)
                {
                    // The player starts at the plane with 80% of its velocity, so the exit matches
                    // the plane's motion.
                    player.Position = plane.Position;
                    player.Velocity = plane.Velocity * 0.8f;
                    player.Mass = 90.0f;
                    player.Depth = NextParaDepth();
                    env.Add(player);
                    // Moving counter past 12 makes this branch run only once.
                    counter++;
                    mainCamera.Follow = env.IndexOf(player);
                    playerSpawned = true;

                    Objective playerLand;
                    AddObjective("Land on the ground safely", out playerLand);
                    // The landing objective is completed by one trigger built from the two vectors
                    // and failed by another on the player, and this single objective finishes the
                    // mission.
                    new Trigger<Player>(playerLand.SetComplete, game, new Vector2(0.0f, 0.0f), new Vector2(100000.0f, 1.0f), ref player);
                    new Trigger<Player>(playerLand.SetFailed, game, ref player);
                    objectivesRequiredForComplete = 1;
                }
                else if (counter < 50)
                {
                    SpawnParatrooper(ref plane, 0, out para);
                    para.Color = Color.LightGray;
                    // Each paratrooper opens its chute after a random delay from 3000 up to 19999
                    // ms, since Next excludes the upper bound.
                    new Trigger<Paratrooper>(para.OpenChute, game, random.Next(3000, 20000));
                    counter++;
                }
            }
        }
    }
}
