/*
 * Defines the third mission in two parts: a briefing, made of parallel arrays of text lines and
 * display styles, and a gameplay screen where the player shoots falling crates. LoadContent sets
 * up two planes, the backgrounds, the dialogue and a 10-second timer whose callback starts the
 * drops. From then on Update runs a paced loop that spawns the player on its first pass and
 * releases one crate per pass from the second plane. The mission's single objective completes once
 * the player's bullet kills reach five.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame
{
    public static class Mission03Briefing
    {
        /// <summary>
        /// Each line pairs with the entry at the same index in MessageTypes, so both arrays must
        /// keep the same length and order. Blank lines pair with Null.
        /// </summary>
        public static string[] BriefingStrings = 
        {
            "Live Fire Training",
            "- Learning how to use a weapon",
            "",
            "New Ability - Firearm",
            "- Shoot by pulling right trigger",
            "- Aim with the right analog stick",
            "- Reload with X",
            "",
            "Objectives",
            "- Shoot down 5 target crates",
            "",
            "Tip - Grab slow objects",
            "- Grab/Release an object with <Left Trigger>"
        };

        public static BriefingMessages[] MessageTypes =
        {
            BriefingMessages.Title,
            BriefingMessages.TitleSubText,
            BriefingMessages.Null,

            BriefingMessages.NewAbilityHeading,
            BriefingMessages.NewAbilitySubText,
            BriefingMessages.NewAbilitySubText,
            BriefingMessages.NewAbilitySubText,
            BriefingMessages.Null,

            BriefingMessages.ObjectiveHeading,
            BriefingMessages.ObjectiveSubText,
            BriefingMessages.Null,

            BriefingMessages.TipHeading,
            BriefingMessages.TipSubText,
        };
    }

    class Mission03 : GameplayScreen
    {
        Plane crateDropPlane = null;
        Texture2D crateTexture;

        public Mission03()
            : base()
        {
            // Records this mission number on the player profile as soon as the screen is created.
            GameStateManagementGame.PlayerOneID.CurrentMission = 3;

            addGodRays = false;
            intensity = 0;
            sunHeight = -1;
            sunXpos = 10.5f;

            AmbientLight = 0.6f;
            skyColor = Color.DarkGray;
            cloudLayer1 = 17000;
            cloudLayer2 = 13000;
            cloudDensity1 = 40;
            cloudDensity2 = 80;
            particles = 0;            
        }

        /// <summary>
        /// Loads graphics content for this screen.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();            

            mainCamera.SetElevationMin(-10);

            plane = new Plane(new Vector2(-1000, -14000), 0, ref fullSpriteSheetTexture);
            plane.Thrust = 0.01f;
            plane.MaxSpeed = 5.5f;
            env.Add(plane);

            crateDropPlane = new Plane(new Vector2(-1300, -13500), 0, ref fullSpriteSheetTexture);
            crateDropPlane.Thrust = 0.01f;
            crateDropPlane.MaxSpeed = 5.5f;
            env.Add(crateDropPlane);

            // The camera follows an object by its index in env, so the plane must be added before
            // this lookup.
            mainCamera.Follow = env.IndexOf(plane);

            
            //load a set of background images for the rear backdrop
            ScreenManager.GetBackground(0, out bgTexture1);
            ScreenManager.GetBackground(1, out bgTexture2);
            ScreenManager.GetBackground(2, out bgTexture3);
            ScreenManager.GetBackground(3, out bgTexture4);
            ScreenManager.GetBackground(4, out bgTexture5);

            crateTexture = content.Load<Texture2D>("Crate");

            // Trigger adds itself to the game's components, so this unreferenced object still
            // runs. It calls StartDropping after 10000 ms of unpaused time.
            new Trigger<Plane>(StartDropping, game, 10000);

            // Each time value goes with the line queued right after it, so the two queues must be
            // filled in step.
            dialogueTimeQueue.Enqueue(1500);
            dialogueTextQueue.Enqueue(new DialogueStruct("Ok black pea soup with sour cream", SkyDiveGame.Text.TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(2500);
            dialogueTextQueue.Enqueue(new DialogueStruct("and cheese sprinkled on top", SkyDiveGame.Text.TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(3500);
            dialogueTextQueue.Enqueue(new DialogueStruct("with a side of-", SkyDiveGame.Text.TextModuleID.ActorOne));
            
            dialogueTimeQueue.Enqueue(4000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Sir! What's with all the food talk?", SkyDiveGame.Text.TextModuleID.ActorTwo));
            dialogueTimeQueue.Enqueue(6000);
            dialogueTextQueue.Enqueue(new DialogueStruct("How dare you.", SkyDiveGame.Text.TextModuleID.ActorOne));

            dialogueTimeQueue.Enqueue(9000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Hurry up and get your marksman evaluation done.", SkyDiveGame.Text.TextModuleID.ActorOne));
            dialogueTimeQueue.Enqueue(12000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Whatever you say dipped apple.", SkyDiveGame.Text.TextModuleID.Custom, -Vector2.One));

            dialogueTimeQueue.Enqueue(14000);
            dialogueTextQueue.Enqueue(new DialogueStruct("...", SkyDiveGame.Text.TextModuleID.ActorOne));

            SoundEngine.PlaySong(SongID.SongFour, false);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (!IsActive) return;            
            // A pass runs whenever dropTime exceeds 0.5, and dropTime is then reset, which paces
            // the spawns.
            if (startDropping && dropTime * 1000 > 500)
            {
                dropTime = 0;
                Objective objective;

                // The first pass spawns the player from the plane, moves the camera onto them and
                // sets the one required objective. A comparison trigger completes that objective
                // once BulletKills returns 5 or more.
                if (counter == 0)
                {
                    SpawnPlayer(ref plane, 90);
                    mainCamera.Follow = env.IndexOf(player);
                    SetCustomFollow(env.IndexOf(player));

                    AddObjective("Shoot down ", true, out objective, player.BulletKills, 5, " crates");
                    new Trigger<Player>(objective.SetComplete, game, player.BulletKills, 5,
                        Comparison.GreaterThanOrEqualTo);

                    objectivesRequiredForComplete = 1;
                }
               
                // At most 50 crates are spawned, one per pass; later passes only increase the
                // counter.
                if (counter++ < 50)
                {
                    Paratrooper crate;
                    SpawnParatrooper(ref crateDropPlane, ref crateTexture, 1, 120, 2, out crate);
                    crate.OverrideAnimation();
                    // Each crate opens its chute after a random delay of at least 1000 ms and
                    // under 11000 ms.
                    new Trigger<Paratrooper>(crate.OpenChute, game, (float)random.NextDouble() * 10000 + 1000);
                }
                
            }
        }
    }
}
