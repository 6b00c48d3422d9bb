/*
 * Sets up a training mission in which the player drops from a plane and must pull the chutes of
 * falling crate paratroopers. Mission04Briefing pairs each briefing line with a message type by
 * index. The constructor sets the sky, sun and cloud look. LoadContent adds a player plane and a
 * crate plane, queues timed dialogue and registers a trigger that calls StartDropping. Once
 * dropping has started, Update spawns on a half-second cadence: the first spawn places the player
 * and sets the objective, and each of the first 50 spawns drops a crate from the second plane.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SkyDiveGame.Text;

namespace SkyDiveGame
{
    public static class Mission04Briefing
    {
        public static string[] BriefingStrings = { "Aerial Assistance Training",
                                                "- Learning how to save allies in peril",
                                                "",
                                                "Instruction - Grab",
                                                "- Grab/Release items with <Left Trigger>",
                                                "- Pull ally's chute with <A>"};


        /// <summary>
        /// This array must match BriefingStrings entry for entry, six strings to six types, with
        /// the empty line paired with Null.
        /// </summary>
        public static BriefingMessages[] MessageTypes = { BriefingMessages.Title,
                                                                    BriefingMessages.TitleSubText,
                                                                    BriefingMessages.Null,
                                                                    BriefingMessages.InstructionHeading,
                                                                    BriefingMessages.InstructionSubText,
                                                                    BriefingMessages.InstructionSubText
                                                                 };
    }

    class Mission04 : GameplayScreen
    {
        private Plane crateDropPlane;
        Texture2D crateTexture;

        public Mission04 ()
        {
            // Records the mission number on the player profile as soon as the screen is
            // constructed.
            GameStateManagementGame.PlayerOneID.CurrentMission = 4;

            addGodRays = false;
            intensity = 0;
            sunHeight = -1;
            sunXpos = 10.5f;
            AmbientLight = 0.6f;

            skyColor = Color.SteelBlue;
            cloudLayer1 = 15000;
            cloudLayer2 = 13000;
            cloudDensity1 = 40;
            cloudDensity2 = 80;

            particles = 0;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            mainCamera.SetElevationMin(-10);

            plane = new Plane(new Vector2(-1000, -14000), 0f, ref fullSpriteSheetTexture);
            plane.Thrust = 0.01f;
            plane.MaxSpeed = 5.5f;
            env.Add(plane);

            crateDropPlane = new Plane(new Vector2(-1300, -13500), 0f, ref fullSpriteSheetTexture);
            crateDropPlane.Thrust = 0.01f;
            crateDropPlane.MaxSpeed = 5.5f;
            env.Add(crateDropPlane);

            // The camera follows the player plane by its index in env until the player spawns.
            mainCamera.Follow = env.IndexOf(plane);

            ScreenManager.GetBackground(0, out bgTexture1);
            ScreenManager.GetBackground(1, out bgTexture2);
            ScreenManager.GetBackground(2, out bgTexture3);
            ScreenManager.GetBackground(3, out bgTexture4);
            ScreenManager.GetBackground(4, out bgTexture5);


            crateTexture = content.Load<Texture2D>("Crate");
            // StartDropping is handed over as a callback along with the threshold 11000. Update
            // spawns nothing while startDropping is false.
            new Trigger<Plane>(StartDropping, game, 11000f);

            //Dialogue
            dialogueTimeQueue.Enqueue(2000);
            // Times and lines are queued in pairs, so both queues must stay in step, and the times
            // rise from one entry to the next.
            dialogueTextQueue.Enqueue(new DialogueStruct("Time to grab some crates.", TextModuleID.ActorOne));

            dialogueTimeQueue.Enqueue(4000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Pull their chutes which I attached.", TextModuleID.ActorOne));

            dialogueTimeQueue.Enqueue(6000);
            dialogueTextQueue.Enqueue(new DialogueStruct("This is supposed to train for teamwork or something.", TextModuleID.ActorOne));

            dialogueTimeQueue.Enqueue(8000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Going in 3", TextModuleID.ActorTwo));

            dialogueTimeQueue.Enqueue(9000);
            dialogueTextQueue.Enqueue(new DialogueStruct(" 2", TextModuleID.ActorTwo));

            dialogueTimeQueue.Enqueue(10000);
            dialogueTextQueue.Enqueue(new DialogueStruct("1", TextModuleID.ActorTwo));

            dialogueTimeQueue.Enqueue(15000);
            dialogueTextQueue.Enqueue(new DialogueStruct("*softly* So many things left undone.", TextModuleID.ActorOne));

            SoundEngine.PlaySong(SongID.SongThree, false);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (!IsActive) return;

            // Spawn guys
            if (startDropping && dropTime*1000.0f > 500.0f)
            {
                // The test passes once dropTime exceeds 0.5, and resetting it here restarts the
                // interval for the next spawn.
                dropTime = 0;
                Paratrooper crate;
                Objective objective;
                // counter is still 0 only on the first spawn, so the player appears together with
                // the first crate.
                if (counter == 0)
                {
                    SpawnPlayer(ref plane, 90f);
                    mainCamera.Follow = env.IndexOf(player);
                    // FriendlyChutesPulled is passed as a method rather than called, so the
                    // objective and the trigger can read the count as it rises. The trigger
                    // completes the objective at 5 or more.
                    AddObjective("Open ", true, out objective, player.FriendlyChutesPulled, 5, " parachutes for your allies");
                    new Trigger<Player>(objective.SetComplete, game, player.FriendlyChutesPulled, 5, Comparison.GreaterThanOrEqualTo);
                    objectivesRequiredForComplete = 1;
                }
                // The post-increment tests the old value, so crates spawn for counter 0 through
                // 49, 50 in all, while counter keeps rising afterwards.
                if (counter++ < 50)
                {
                    SpawnParatrooper(ref crateDropPlane, ref crateTexture, 1, 120.0f, 2, out crate);
                    crate.OverrideAnimation();
                }
            }
        }
    }
}
