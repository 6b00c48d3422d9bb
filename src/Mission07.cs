/*
 * Defines an empty briefing and a mission in which the player's plane is hit by a missile. The
 * same code then drops a red and a blue paratrooper. Triggers made in LoadContent fire the missile
 * and start the drop. Update watches for the missile exploding, then damages the plane and queues
 * radio lines. Once dropping starts, Update spawns the player, then red, then blue, one per drop
 * interval, and gives each an objective. Dialogue is scheduled through two parallel queues, one
 * for times and one for texts, which must be filled in the same order.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SkyDiveGame.Text;

namespace SkyDiveGame
{
    public static class Mission07Briefing
    {
        public static String[] BriefingStrings = new String[]
        {
            "<No Mission Details>"
        };

        /// <summary>
        /// One default entry, matching the single placeholder string. Its enum value is 0, so
        /// BriefingColors shows it in the first colour of its table.
        /// </summary>
        public static BriefingMessages[] MessageTypes = new BriefingMessages[1];

    }

    class Mission07 : GameplayScreen
    {
        Plane enemyPlane;
        Missile missile;

        Objective objectiveRed, objectiveBlue;

        /// <summary>
        /// missileHit makes the hit reaction run only once; the other flags record what happened to
        /// each paratrooper.
        /// </summary>
        bool missileHit = false;
        bool redSaved = false, redKilled = false;
        bool blueSaved = false, blueKilled = false;

        public Mission07()
        {
            // Stores the mission number so a restart from FailedMenuScreen rebuilds this mission.
            GameStateManagementGame.PlayerOneID.CurrentMission = 7;

            addGodRays = true;
            intensity = 0.2f;
            sunHeight = 4000;
            sunXpos = 0.3f;
            AmbientLight = 0.8f;

            skyColor = Color.Coral;

            cloudLayer1 = 40000;
            cloudLayer2 = 24000;

            cloudDensity1 = 35;
            cloudDensity2 = 23;

            particles = 0;
            starBrightness = 0;

            
        }

        public override void LoadContent()
        {
            base.LoadContent();

            mainCamera.SetElevationMin(-10);

            plane = new Plane(new Vector2(-1000, -18000), 0, ref fullSpriteSheetTexture);
            plane.Thrust = 0.04f;
            plane.MaxSpeed = 6.2f;
            env.Add(plane);

            // Starts at the same X as the player's plane, 6200 units away along Y, with slightly
            // higher thrust (0.05 vs 0.04) and max speed (6.4 vs 6.2).
            enemyPlane = new Plane(new Vector2(-1000, -11800), 0, ref fullSpriteSheetTexture);
            enemyPlane.Thrust = 0.05f;
            enemyPlane.MaxSpeed = 6.4f;
            enemyPlane.Color = Color.Chartreuse;
            env.Add(enemyPlane);

            ScreenManager.GetBackground(0, out bgTexture1);
            ScreenManager.GetBackground(1, out bgTexture2);
            ScreenManager.GetBackground(2, out bgTexture3);
            ScreenManager.GetBackground(3, out bgTexture4);
            ScreenManager.GetBackground(4, out bgTexture5);

            // Follow takes the plane's index in env, so it must come after env.Add(plane).
            mainCamera.Follow = env.IndexOf(plane);

            new Trigger<Plane>(StartDropping, game, 20000);
            new Trigger<Plane>(FireMissileAtPlayerPlane, game, 5000);

            // Each entry in the time queue pairs with the entry in the text queue at the same
            // position. The times use the same clock as TotalTime, which later entries add to.
            dialogueTimeQueue.Enqueue(1000);
            dialogueTextQueue.Enqueue(new DialogueStruct("<<Missile Lock>>", TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(2000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Awww heck...", TextModuleID.ActorOne));

            SoundEngine.PlaySong(SongID.SongThree, false);

        }

        void FireMissileAtPlayerPlane()
        {
            // The missile starts 8000 units back along X and 500 along Y from the plane, with zero
            // velocity, and the plane is passed as its target.
            missileEngine.Add(new Vector2(plane.Position.X - 8000, plane.Position.Y - 500), Vector2.Zero, -Vector2.UnitY, true, ref plane);
            // Keeps the missile just added so Update can detect when it explodes.
            missileEngine.GetLastMissile(out missile);
            missile.SetToAccurate();

            // Using the current TotalTime makes the warning due at once.
            dialogueTimeQueue.Enqueue((int)TotalTime);
            dialogueTextQueue.Enqueue(new DialogueStruct("<<Incoming Missile>>", TextModuleID.ActorOne));
        }

        void SaveRed()
        {
            redSaved = true;
            objectiveRed.SetComplete();
        }

        void KillRed()
        {
            redKilled = true;
            objectiveRed.SetFailed();

            dialogueTimeQueue.Enqueue(0);
            dialogueTextQueue.Enqueue(new DialogueStruct("*radio* Well what was the point of that.", TextModuleID.ActorOne));
        }

        /// <summary>
        /// The objective is to kill blue, so blue surviving counts as a failure.
        /// </summary>
        void SaveBlue()
        {
            blueSaved = true;
            objectiveBlue.SetFailed();

            dialogueTimeQueue.Enqueue(0);
            dialogueTextQueue.Enqueue(new DialogueStruct("*radio* Way to be an individual.", TextModuleID.ActorOne));
        }

        void KillBlue()
        {
            blueKilled = true;
            objectiveBlue.SetComplete();

            dialogueTimeQueue.Enqueue(0);
            // Both times are queued before both texts; by queue order, 0 pairs with the first line
            // and TotalTime + 2000 with the second.
            dialogueTimeQueue.Enqueue((int)TotalTime + 2000);
            dialogueTextQueue.Enqueue(new DialogueStruct("*radio* Think like a man of action", TextModuleID.ActorOne));
            dialogueTextQueue.Enqueue(new DialogueStruct("act like a man of thought.", TextModuleID.ActorOne));
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // The base update above runs every time, but the mission logic below runs only while
            // IsActive.
            if (!IsActive) return;

            // Fires on the first update in which the kept missile is Exploding. The lines are
            // scheduled 0, 2, 12, 16 and 20 seconds after that moment.
            if (missile != null && !missileHit && missile.MissileState == MissileState.Exploding)
            {
                int nowTotalTime = (int)TotalTime;
                dialogueTimeQueue.Enqueue(nowTotalTime);
                dialogueTextQueue.Enqueue(new DialogueStruct("We've been hit!", TextModuleID.ActorOne));
                dialogueTimeQueue.Enqueue(nowTotalTime + 2000);
                dialogueTextQueue.Enqueue(new DialogueStruct("Bail out of here ASAP!", TextModuleID.ActorOne));

                dialogueTimeQueue.Enqueue(nowTotalTime + 12000);
                dialogueTextQueue.Enqueue(new DialogueStruct("*static* Base, we have suffered a direct hit", TextModuleID.ActorOne));

                dialogueTimeQueue.Enqueue(nowTotalTime + 16000);
                dialogueTextQueue.Enqueue(new DialogueStruct("*static* I'm going to try and level the plane off", TextModuleID.ActorOne));

                dialogueTimeQueue.Enqueue(nowTotalTime + 20000);
                dialogueTextQueue.Enqueue(new DialogueStruct("*static* *muffled noises*", TextModuleID.ActorOne));

                missileHit = true;
                // Lift is scaled once by 0.999 at the hit, not every frame.
                plane.Lift *= 0.999f;

            }

            // Runs every update after the hit: smoke is emitted at the plane, and pitch, volume
            // and rotation keep growing. After 100 updates, Rotation has gone up by 0.2.
            if (missileHit && plane != null)
            {
                SmokeEngine.Add(plane.Position, 1);
                plane.Pitch += 0.001f;
                plane.Volume += 0.0005f;
                plane.Rotation += 0.002f;
            }

            // The first pass after dropping starts puts the player at the plane's position and
            // velocity, then moves the camera to the player. Raising counter to 1 keeps this from
            // repeating.
            if (startDropping && counter == 0)
            {
                dropTime = 0;
                counter++;
                player.Position = plane.Position;
                player.Velocity = plane.Velocity;
                player.Mass = 90;
                env.Add(player);
                playerSpawned = true;

                mainCamera.Follow = env.IndexOf(player);
            }

            // dropTime * 1000 > 1000 is true once dropTime exceeds 1. Each time it does, dropTime
            // resets and counter advances, so counter 2 spawns red, counter 3 spawns blue, and the
            // block stops after that.
            if (startDropping && counter < 3)
            {
                if (dropTime * 1000 > 1000)
                {
                    dropTime = 0;
                    counter++;
                    Paratrooper para;
                    if (counter == 2)
                    {
                        SpawnParatrooper(ref plane, 0, out para);
                        para.Color = Color.Red;

                        AddObjective("Save red", out objectiveRed);
                        // Red's objective is completed by one trigger on the paratrooper's
                        // chute-open value equalling 1.0; a second trigger on the same paratrooper
                        // calls KillRed.
                        new Trigger<Paratrooper>(SaveRed, this.game, para.GetChuteOpenFloat, 1.0f, Comparison.EqualTo);
                        new Trigger<Paratrooper>(KillRed, game, ref para);
                    }
                    if (counter == 3)
                    {
                        SpawnParatrooper(ref plane, 0, out para);
                        para.Color = Color.Blue;

                        AddObjective("Kill blue", out objectiveBlue);
                        new Trigger<Player>(SaveBlue, this.game, para.GetChuteOpenFloat, 1.0f, Comparison.EqualTo);
                        new Trigger<Paratrooper>(KillBlue, this.game, ref para);

                        // Both objectives count toward mission completion.
                        objectivesRequiredForComplete = 2;
                    }
                }
            }
        }
    }
}
