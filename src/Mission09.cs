/*
 * Mission 9: the player spawns among 80 randomly placed planes, grabs one within range and types a
 * random nine-button A/B/X/Y sequence to plant a fuse on it. After the fuse runs down, that plane
 * explodes and crashes, raising CustomCounter toward a 10-plane objective and awarding XP. Shared
 * state links the steps: planeAttachedIndex (-1 when free) ties the player to an entry of
 * enemyPlanes, while armingSequence, armedCount and armingString track arming progress. fuses
 * holds pending explosions. Each Update makes enemy smoke, runs the base update, does the one-time
 * spawn, handles grab and release, pins the player to the plane, shows the sequence, checks the
 * next button and counts fuses down.
 */
namespace SkyDiveGame
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Audio;

    using SkyDiveGame.Text;
    class Mission09 : GameplayScreen
    {


        /// <summary>
        /// Number of buttons per arming sequence; armingString holds two characters per button, so
        /// a fresh string is 18 characters long.
        /// </summary>
        private const int armingLength = 9;
        /// <summary>
        /// Minimum gap between repeated displays of the remaining sequence while attached, compared
        /// with the change in TotalTime.
        /// </summary>
        private const float pulseTiming = 10.0f; // in milliseconds
        /// <summary>
        /// Indices into this list serve as planeAttachedIndex and Fuse.planeIndex; this class never
        /// removes or reorders entries, not even crashed planes, so those indices stay valid.
        /// </summary>
        private List<Plane> enemyPlanes;
        private List<Fuse> fuses;
        /// <summary>
        /// Fetched once from the player at spawn; while it is null, grabbing and button checks are
        /// skipped.
        /// </summary>
        private ControlState control;

        /// <summary>
        /// Expected button codes 0 to 3, matching the ArmingButtons values; armedCount is how many
        /// have been entered correctly so far.
        /// </summary>
        private int[] armingSequence;
        /// <summary>
        /// The remaining buttons as "A B X " style text, shortened by two characters on each
        /// correct press.
        /// </summary>
        private string armingString;
        private int armedCount;

        private float lastPulse = 0.0f;

        /// <summary>
        /// -1 means the player is not holding any plane.
        /// </summary>
        private int planeAttachedIndex = -1;

        /// <summary>
        /// One line is picked at random and spoken each time a plane's sequence is completed.
        /// </summary>
        private string[] armedSayings = {"It is les armed", "Looking forward to ze boom",
                                         "This takes forever!", "*sigh* Is it ready yet?",
                                         "Waiting for the fireworks", "Yippee-kay-yay!", 
                                         "All these explosions make me hungry", "Kill more stuff!!",
                                         "Maybe I should've gotten easier explosives", 
                                         "I sure wish there was a timer",
                                         "So... why couldn't we use missiles?", "I got it",
                                         "Tasty XP to spend", "This is probably dangerous",
                                         "I should've bought life insurance","This is way better than programming",
                                         "Right thur", "I'm on it", "Explosives armed", "Whats the count at?"};

        public Mission09()
            : base()
        {
            // Records mission 9 on the shared player record.
            GameStateManagementGame.PlayerOneID.CurrentMission = 9;

            addGodRays = true;
            intensity = 0.6f;
            sunHeight = -15000;

            AmbientLight = 1.0f;
            BackgroundLight = 1.0f;

            skyColor = Color.LightPink;

            cloudDensity1 = 0;
            cloudDensity2 = 0;

            starBrightness = 0.05f;

            particles = 100;

            // No spotlights in this level.
            spotlightCount = 0;

            

        }

        //****************************************************************
        // Load the graphics content.  If an error occurs, we let the
        // Game.BeginRun method catch the exception and display an error message.
        // This will let us debug the game's graphics, or look for loading errors.
        //****************************************************************
        public override void LoadContent()
        {
            base.LoadContent();

            mainCamera.SetElevationMin(-10);            

            // Create a player to be shown on the screen
            plane = new Plane(new Vector2(0.0f,-20000.0f), 0.0f, ref fullSpriteSheetTexture);
            plane.Thrust = 0.01f;
            plane.MaxSpeed = 5.5f;
            // The player's plane and each enemy plane get the same low volume, so 81 planes
            // together are not overwhelming.
            plane.Volume = 0.05f;

            env.Add(plane);
            mainCamera.Follow = env.IndexOf(plane);


            this.ScreenManager.GetBackground(0, out bgTexture1);
            enemyPlanes = new List<Plane>();
            // Spawns 80 planes with x in [-5000, 3000) and y from -10000 down to -19899; speed
            // caps fall in [4, 7), so the planes drift apart over time.
            for (int i = 0; i < 80; i++)
            {

                Plane enemyPlane = new Plane(new Vector2(random.Next(-5000, 3000), -10000 - random.Next(9900)), 0.0f, ref fullSpriteSheetTexture);
                enemyPlane.Thrust = 0.01f;
                enemyPlane.MaxSpeed = 4 + (float)random.NextDouble() * 3.0f;
                enemyPlane.Volume = 0.05f;

                env.Add(enemyPlane);
                enemyPlanes.Add(enemyPlane);
            }

            // The array must exist before ReloadArmingSequence writes into it; that call also sets
            // armingString and armedCount.
            armingSequence = new int[armingLength];
            ReloadArmingSequence();

            fuses = new List<Fuse>();

            SoundEngine.PlaySong(SongID.SongTwo, false);

            dialogueTimeQueue.Enqueue(1000);
            dialogueTextQueue.Enqueue(new DialogueStruct("You need to destroy those planes", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(3000);
            dialogueTextQueue.Enqueue(new DialogueStruct("We can blend into them and sneak up close", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(5000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Once you grab on,", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(5500);
            dialogueTextQueue.Enqueue(new DialogueStruct("follow the automated arming instructions", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(7000);
            dialogueTextQueue.Enqueue(new DialogueStruct("This is so cake", TextModuleID.ActorTwo));
        }

        /// <summary>
        /// Draws nine random codes from 0 to 3 and builds matching text with a trailing space per
        /// token; for example codes 2,0,3 begin the text "X A Y ". Each grab calls this, so
        /// releasing a plane throws away any partial progress.
        /// </summary>
        private void ReloadArmingSequence()
        {
            armingString = "";
            for (int i = 0; i < armingLength; i++)
            {
                int next = random.Next(0, 4);
                armingSequence[i] = next;
                switch (next)
                {
                    case 0:
                        {
                            armingString += "A ";
                            break;
                        }
                    case 1:
                        {
                            armingString += "B ";
                            break;
                        }
                    case 2:
                        {
                            armingString += "X ";
                            break;
                        }
                    case 3:
                        {
                            armingString += "Y ";
                            break;
                        }
                    default:
                        break;
                }
            }
            // Resetting the count lets NextButton restart from the first code of the new sequence.
            armedCount = 0;
        }

        /// <summary>
        /// The cast to ArmingButtons only works because A through Y are 0 to 3 in the same order as
        /// ReloadArmingSequence's switch.
        /// </summary>
        private ArmingButtons NextButton()
        {
            // Once every button is entered, Null matches no button, so further presses do nothing.
            if (armedCount == armingLength)
                return ArmingButtons.Null;
            else
                return (ArmingButtons)armingSequence[armedCount];
        }

        /// <summary>
        /// Called only after the expected button is pressed: drops the first two-character token,
        /// and on the ninth hit plants a fuse on the held plane.
        /// </summary>
        private void ButtonHit()
        {
            
            
            // Example: "B Y " becomes "Y ", and after the ninth hit the text is empty, which the
            // display step shows as "<ARMED>".
            armingString = armingString.Substring(2);

            // Pre-increment, so the ninth correct press (armedCount 8 to 9) is the one that arms.
            if (++armedCount == armingLength)
            {
                Fuse f = new Fuse();
                f.planeIndex = planeAttachedIndex;
                // Counted down by immediateTime * 1000 on each Update.
                f.timeLeft = 3000.0f;
                fuses.Add(f);

                dialogueTimeQueue.Enqueue(0);
                // random.Next(Length) gives an index from 0 to Length - 1.
                dialogueTextQueue.Enqueue(new DialogueStruct(armedSayings[random.Next(armedSayings.Length)], TextModuleID.ActorTwo));
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Smoke is created for every enemy plane, crashed or not, before the base update.
            foreach (Plane p in enemyPlanes)
                p.CreateSmokeIfAny();

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive == false)
                return;

            // Assigned only in the one-time spawn block; after that, the Trigger and objective
            // hold their own references.
            Objective destroyPlanes;

            if (counter == 0 && TotalTime > 6000)
            {
                counter++;
                SpawnPlayer(ref plane, 100.0f);
                mainCamera.Follow = env.IndexOf(player);

                CustomCounter = 0;
                // CustomCounter is reset first because both the objective's progress display and
                // its Trigger read it through GetCustomCounter against the goal of 10.
                AddObjective("Destroy ", true, out destroyPlanes, GetCustomCounter, 10, " planes with explosives");
                new Trigger<Player>(destroyPlanes.SetComplete, game, GetCustomCounter, 10, Comparison.GreaterThanOrEqualTo);

                objectivesRequiredForComplete = 1;
                // The player exists only from this point, so control is taken here rather than in
                // LoadContent.
                player.GetControlState(out control);

                planeAttachedIndex = -1;
            }

            // if not attached, see if there is a plane within range
            // if there is, and the player presses a button,
            // attached to that plane.
            if (player != null && planeAttachedIndex == -1)
            {
                // Finds the closest plane strictly within 100 units (distance squared below
                // 10000); minDistSq starts slightly above that bound so the first qualifying plane
                // always wins. Example: planes at 60 and 90 units give 3600 and 8100, so the one
                // at 60 is chosen.
                Vector2 pos = player.Position;
                float distSq, minDistSq = 10100.0f;
                int next = -1, count =0;
                foreach (Plane p in enemyPlanes)
                {
                    Vector2 planepos = p.Position;
                    Vector2.DistanceSquared(ref pos, ref planepos, out distSq);
                    if (distSq < 10000.0f && distSq < minDistSq)
                    {
                        next = count;
                        minDistSq = distSq;
                    }
                    count++;
                }

                // A grab only attaches when some plane is in range; grabbing with none nearby does
                // nothing.
                if (next >= 0 && control != null)
                {
                    if (control.IsGrab())
                    {
                        planeAttachedIndex = next;
                        // A new random sequence starts with each attachment.
                        ReloadArmingSequence();
                    }
                }
            }
            else if( player != null && planeAttachedIndex > -1 )
            {
                if( control != null )
                {
                    if (control.IsGrab())
                    {
                        // Release uses the same grab input; the else-if keeps a frame that
                        // attaches from also releasing.
                        planeAttachedIndex = -1;
                        
                    }
                }
            }
            // Set each frame from the index, so the player's flag follows attach and release.
            player.Attached = planeAttachedIndex > -1;
            if (player.Attached)
            {
                // While attached, the player takes on the plane's velocity and position each frame
                // and rides along with it.
                player.Velocity = enemyPlanes[planeAttachedIndex].Velocity;
                player.Position = enemyPlanes[planeAttachedIndex].Position;
            }

            // Holding on to a plane that has crashed costs the player 1000 on every frame it
            // continues.
            if (planeAttachedIndex > -1 && enemyPlanes[planeAttachedIndex].Crashed())
                player.Hit(1000);

            // periodically display the sequence to press
            if (player != null && planeAttachedIndex > -1)
            {
                // Shows either the remaining buttons or "<ARMED>" at most once per pulseTiming
                // interval.
                if (TotalTime - lastPulse > pulseTiming)
                {
                    lastPulse = TotalTime;
                    if (!string.IsNullOrEmpty(armingString))
                        TextEngine.Add(armingString, TextModuleID.ActorOne);
                    else
                        TextEngine.Add("<ARMED>", TextModuleID.ActorOne);
                }
            }

            // check button presses
            if (planeAttachedIndex > -1 && control != null)
            {
                // Only the next expected button counts; any other button is ignored with no
                // penalty, and once armed NextButton returns Null, so nothing matches.
                switch (NextButton())
                {
                    case ArmingButtons.A:
                        if (control.Pressed(Buttons.A))
                            ButtonHit();
                        break;
                    case ArmingButtons.B:
                        if (control.Pressed(Buttons.B))
                            ButtonHit();
                        break;
                    case ArmingButtons.X:
                        if (control.Pressed(Buttons.X))
                            ButtonHit();
                        break;
                    case ArmingButtons.Y:
                        if (control.Pressed(Buttons.Y))
                            ButtonHit();
                        break;
                    default:
                        break;
                }
            }

            // blow the correct plane up after time has expired
            int removecount = 0;
            // Every fuse starts at 3000 and loses the same amount each frame, so fuses expire in
            // the order they were added and the expired ones always sit at the front of the list.
            for (int i = 0; i < fuses.Count; i++)
            {
                fuses[i].timeLeft -= immediateTime * 1000.0f;
                if (fuses[i].timeLeft < 0)
                {
                    // A player still holding the exploding plane is hit for 1000.
                    if (planeAttachedIndex == fuses[i].planeIndex)
                        player.Hit(1000);
                    ExplosionEngine.Add(enemyPlanes[fuses[i].planeIndex].Position, ExplosionType.Large);
                    // The plane stays in enemyPlanes after crashing, so attachment indices remain
                    // valid.
                    enemyPlanes[fuses[i].planeIndex].Crashing();
                    removecount++;
                    // Each explosion raises the counter the objective Trigger checks against 10,
                    // and gives the player 10 experience.
                    CustomCounter++;
                    player.AddExperience(10);
                }
            }
            // Removing from index 0 removecount times drops exactly the expired fuses because they
            // form that front run.
            for (int i = 0; i < removecount; i++)
                fuses.RemoveAt(0);
        }

        /// <summary>
        /// Values 0 to 3 must match the codes ReloadArmingSequence draws; Null (4) is returned once
        /// the sequence is finished.
        /// </summary>
        private enum ArmingButtons
        {
            A = 0,
            B = 1,
            X = 2,
            Y = 3,
            Null=4,
        }

        /// <summary>
        /// A pending explosion: planeIndex indexes enemyPlanes, and timeLeft is counted down by
        /// Update.
        /// </summary>
        private class Fuse
        {
            public int planeIndex;
            public float timeLeft;
        }
    }
}
