/*
 * Defines mission 8's briefing text and the level itself, a dark, starlit night drop past 30
 * spotlights with an AA gun enabled. LoadContent places the plane, takes five background textures
 * and queues timed radio dialogue. Update waits until TotalTime passes 6000, then spawns the
 * player from the plane, adds the single required "Avoid Detection" objective and sets every
 * spotlight sweeping. From then on, the first spotlight found in Tracking state fails that
 * objective and queues a closing remark. The Trigger built across a 100000 by 1 region at the
 * origin completes it.
 */
namespace SkyDiveGame
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Audio;

    using SkyDiveGame.Text;

    /// <summary>
    /// Two parallel arrays: entry i of BriefingStrings is shown in the style given by
    /// MessageTypes[i], so both must keep the same length and order.
    /// </summary>
    public static class Mission08Briefing
    {
        public static string[] BriefingStrings = new string[]
        { 
        "Silent Rain", // show this as first briefing string
        "", // leave a gap
        "Instructions - Avoid Detection", // big text as well
        "- Spotlights are now armed with weapons",
        "- Being spotted results in automatic failure"
        };
        /// <summary>
        /// The Null entry pairs with the empty string to produce the gap after the title.
        /// </summary>
        public static BriefingMessages[] MessageTypes = new BriefingMessages[]
        {
        BriefingMessages.InstructionHeading,
        BriefingMessages.Null,
        BriefingMessages.InstructionHeading,
        BriefingMessages.InstructionSubText,
        BriefingMessages.InstructionSubText
        };
    }



    class Mission08 : GameplayScreen
    {

        public Mission08()
            : base()
        {
            // Records mission 8 on the shared player record before any content loads.
            GameStateManagementGame.PlayerOneID.CurrentMission = 8;

            addGodRays = true;
            // Sun placement for the god-ray effect enabled just above.
            sunHeight = -10000;
            

            AmbientLight = 0.1f;
            BackgroundLight = 0.1f;
            

            // Black sky, no clouds and bright stars together make the night setting.
            skyColor = Color.Black;

            cloudDensity1 = 0;
            cloudDensity2 = 0;

            starBrightness = 0.9f;
            

            particles = 300;

           

            // 30 spotlights spread over 1000 units; they stay idle until Update sets them sweeping
            // at spawn time.
            spotlightCount = 30;
            spotlightSpread = 1000.0f;

            aaGun = true;
        }

        //****************************************************************
        // Load the graphics content.  If an error occurs, we let the
        // Game.BeginRun method catch the exception and display an error message.
        // This will let us debug the game's graphics, or look for loading errors.
        //****************************************************************
        public override void LoadContent()
        {
            base.LoadContent();

            // Sets the camera's minimum elevation for this level.
            mainCamera.SetElevationMin(-10);
            

            // Create a player to be shown on the screen
            plane = new Plane(new Vector2(15000.0f, -16549.0f), 0.0f, ref fullSpriteSheetTexture);
            // Low thrust and a 5.5 speed cap for the carrier plane the player later jumps from.
            plane.Thrust = 0.01f;
            plane.MaxSpeed = 5.5f;                        

            // The camera follows by index into env, so the plane has to be added before IndexOf is
            // taken.
            env.Add(plane);
            mainCamera.Follow = env.IndexOf(plane);


            // Background slots 0 to 4 go into the five background texture fields.
            this.ScreenManager.GetBackground(0, out bgTexture1);
            this.ScreenManager.GetBackground(1, out bgTexture2);
            this.ScreenManager.GetBackground(2, out bgTexture3);
            this.ScreenManager.GetBackground(3, out bgTexture4);
            this.ScreenManager.GetBackground(4, out bgTexture5);

            // Each time value pairs with the text enqueued right after it, so both queues must
            // always get the same number of items in the same order.
            dialogueTimeQueue.Enqueue(1000);
            // Times rise from 1000 to 25000; the player spawns once TotalTime passes 6000, so the
            // first five lines come before the jump.
            dialogueTextQueue.Enqueue(new DialogueStruct("Ok", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(2000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Alright", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(3000);
            dialogueTextQueue.Enqueue(new DialogueStruct("k", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(4000);
            dialogueTextQueue.Enqueue(new DialogueStruct("So...", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(5000);
            dialogueTextQueue.Enqueue(new DialogueStruct("I think there's bad stuff ...um", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(7000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Down at the bottom like sweeping stuff", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(9000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Oh you jumped out already...",TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(11000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Ya", TextModuleID.ActorTwo));
            dialogueTimeQueue.Enqueue(13000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Well we need you to make it down covertly", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(15000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Total spec ops type stuff", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(17000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Fare thee well maiden of night and solitude", TextModuleID.ActorTwo));
            dialogueTimeQueue.Enqueue(19000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Your protective wings embrace me for not", TextModuleID.ActorTwo));
            dialogueTimeQueue.Enqueue(21000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Elegance redeeming streamlining my death", TextModuleID.ActorTwo));
            dialogueTimeQueue.Enqueue(25000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Yerp", TextModuleID.ActorOne));

            SoundEngine.PlaySong(SongID.SongOne, false);
        }

        /// <summary>
        /// Stays null until the one-time spawn step; Update's fail check tests for null to skip the
        /// frames before that.
        /// </summary>
        Objective avoidDetectObjective;

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The base update runs every frame before the inactive check, so shared game logic
            // keeps running even when this screen returns early.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive == false)
                return;

            

            // counter starts at 0 and is raised at once, so this block runs on exactly one frame,
            // the first active one after TotalTime exceeds 6000.
            if (counter == 0 && TotalTime > 6000)
            {
                counter++;
                // After spawning, the camera switches from the plane to the player's index in env.
                SpawnPlayer(ref plane, 90.0f);
                mainCamera.Follow = env.IndexOf(player);

                

                AddObjective("Avoid Detection", out avoidDetectObjective);
                // The Trigger calls SetComplete when the player reaches its region, a 100000 by 1
                // strip placed at Vector2.Zero.
                new Trigger<Player>(avoidDetectObjective.SetComplete, game, Vector2.Zero, new Vector2(100000.0f, 1.0f), ref player);

                // This level's only objective is enough to complete the mission.
                objectivesRequiredForComplete = 1;

                // Spotlights start sweeping only now, so nothing can detect the player while they
                // are still in the plane.
                foreach (Spotlight thislight in spotLights)
                    thislight.State = Spotlight.SpotLightStatus.Sweeping;

                
            }

            // Skipped before spawn, while the objective is still null, and on any frame where the
            // objective already reports failure.
            if (avoidDetectObjective != null && !avoidDetectObjective.IsFailed())
            {
                foreach (Spotlight thislight in spotLights)
                {
                    if (thislight.State == Spotlight.SpotLightStatus.Tracking)
                    {
                        // Any single spotlight in Tracking state fails the objective; the first
                        // one found is enough, so the line is said once.
                        avoidDetectObjective.SetConditionalFail();

                        // Queued after the scripted lines with a time of 0.
                        dialogueTimeQueue.Enqueue(0);
                        dialogueTextQueue.Enqueue(new DialogueStruct("Well that was awful.", TextModuleID.ActorOne));
                        break;
                    }
                }
            }
        }
    }
}
