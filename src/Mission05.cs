/*
 * Sets up mission 5 as a timed descent. The constructor picks sky, sun and cloud settings and
 * fills the missile barrage queue. LoadContent places a plane, points the camera at it and queues
 * timed dialogue. Update waits for the drop trigger to spawn the player, attach a 50-second ground
 * objective and restart the clock. Once TotalTime passes 40000, it queues one closing remark
 * chosen by the player's position and health, and it awards 1000 XP on the good outcome.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using System;
using Microsoft.Xna.Framework.Input;
using SkyDiveGame.Sound;
using SkyDiveGame.Text;

namespace SkyDiveGame
{
    class Mission05 : GameplayScreen
    {
        public Mission05()
        {
            // Recorded on the shared player profile before any content is loaded.
            GameStateManagementGame.PlayerOneID.CurrentMission = 5;


            this.addGodRays = true;
            this.intensity = .8f;
            this.sunHeight = 40000f;
            this.sunXpos = 0.4f;
            this.skyColor = Color.DeepSkyBlue;
            this.cloudLayer1 = 50000;
            this.cloudLayer2 = 30000;
            this.cloudDensity1 = 200;
            this.cloudDensity2 = 50;
            this.particles = 0;
            this.starBrightness = 0.4f;

            // Makes 200 entries: X is drawn from -2000 to 1999, Y stays at -100, and the third
            // value grows by 0.25 per entry, from 10 for the first to 59.75 for the last.
            for (int i = 0; i < 200; i++)          
                missileBarrageQueue.Enqueue(new Vector3(-2000 + random.Next(0, 4000), -100,  10f+i*.25f));
        }

        ///<summary>
        ///Load content here (through its super classes too)
        ///</summary>
        public override void LoadContent()
        {
            base.LoadContent();
            
            //Set the camera
            this.mainCamera.SetElevationMin(-10);
            //Create a plane and customize it the way we want it
            plane = new Plane(new Vector2(-1000, -60000), 0f, ref this.fullSpriteSheetTexture);
            plane.Thrust = 0.02f;
            plane.MaxSpeed = 6.5f;

            //Add it to the environment to enable updating and drawing
            env.Add(plane);
            //Camera follows the plane by index of environment
            mainCamera.Follow = env.IndexOf(plane);

            //Background
            ScreenManager.GetBackground(0, out bgTexture1);
            ScreenManager.GetBackground(1, out bgTexture2);
            ScreenManager.GetBackground(2, out bgTexture3);
            ScreenManager.GetBackground(3, out bgTexture4);
            ScreenManager.GetBackground(4, out bgTexture5);

            //Initialize triggers (non-objective)
            new Trigger<Plane>(StartDropping, game, 7000f);

            // Each line pushes one time and one text in the same order, so the two queues stay the
            // same length; adding a time without its text would pair every later time with the
            // wrong line.
            dialogueTimeQueue.Enqueue(1000); dialogueTextQueue.Enqueue(new DialogueStruct("Captain, was it always like this?", TextModuleID.ActorTwo));
            dialogueTimeQueue.Enqueue(3000); dialogueTextQueue.Enqueue(new DialogueStruct("No, before my students were less talkative", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(4000); dialogueTextQueue.Enqueue(new DialogueStruct("and better at following orders.", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(6000); dialogueTextQueue.Enqueue(new DialogueStruct("Green light is...", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(7000); dialogueTextQueue.Enqueue(new DialogueStruct("GO!", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(12000); dialogueTextQueue.Enqueue(new DialogueStruct("*radio* This is our version of the agility test.", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(15000); dialogueTextQueue.Enqueue(new DialogueStruct("You need to get to the ground as fast as possible.", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(20000); dialogueTextQueue.Enqueue(new DialogueStruct("You are given 50 seconds to do it", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(21000); dialogueTextQueue.Enqueue(new DialogueStruct("but I can do it in 40 tops.", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(25000); dialogueTextQueue.Enqueue(new DialogueStruct("I wanted the test to deny any sissies ", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(27000); dialogueTextQueue.Enqueue(new DialogueStruct("who couldn't beat my time but they said it was", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(28000); dialogueTextQueue.Enqueue(new DialogueStruct("too hard.", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(35000); dialogueTextQueue.Enqueue(new DialogueStruct("*Yawn* You reach the ground yet?", TextModuleID.ActorOne));
        

            SoundEngine.PlaySong(SongID.SongTwo, false);
        }

        /// <summary>
        /// Ensures the closing remark is queued once, not on every frame after TotalTime passes
        /// 40000.
        /// </summary>
        bool lastRemark = false;
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            //We should not be taking in input if the game is not active (e.g. in the pause menus)
            if (!IsActive)
                return;
            //Statement initialization prior to counter++
            if (startDropping && counter == 0)
            {
                // Raising counter above zero makes this block run once, on the first active frame
                // after startDropping is set.
                counter++;
                SpawnPlayer(ref plane, 90f);

                //add player ground objective in this specific function, not in loadcontent
                
                //Camera follows the player
                mainCamera.Follow = env.IndexOf(player);
                //triggers must be added after the objective
                
                Objective obj; 
                // The objective is created first because both triggers below take their callbacks
                // from obj.
                AddObjective("Reach the ground in ", true, out obj, GetTimeSeconds, 50, " seconds"); 
                // Completes the objective when the player's altitude reads equal to 0; the next
                // trigger calls SetConditionalFail with 50000.
                new Trigger<Player>(obj.SetComplete, game, player.GetAltitude, 0, Comparison.EqualTo);
                new Trigger<Player>(obj.SetConditionalFail, game, 50000);
                // Restarting the shared clock at the drop makes the 40000 check below measure from
                // the jump rather than from the screen's start.
                GameplayScreen.TotalTime = 0f;
                
            }
            
            if(!lastRemark && TotalTime > 40000)
            {
                lastRemark = true;
                // One time is queued here and exactly one text in each branch, which keeps the two
                // dialogue queues paired.
                dialogueTimeQueue.Enqueue(40000); 
                // Y of 0 or more together with health above zero earns the praise line plus 1000
                // XP; any other state gets the slow remark instead.
                if (player.Position.Y >= 0 && player.TotalHealth > 0)
                {
                    dialogueTextQueue.Enqueue(new DialogueStruct("...Not bad.", TextModuleID.ActorOne));
                    player.AddExperience(1000);
                }
                else
                    dialogueTextQueue.Enqueue(new DialogueStruct("It's official, you're slow.", TextModuleID.ActorOne));
            }           
        }
    }
}
