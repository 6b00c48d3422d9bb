/*
 * Holds the briefing text for mission 6 and the screen that plays it. The briefing is two parallel
 * arrays. Mission06 sets sky and lighting values in its constructor. LoadContent places two
 * planes, queues a timed radio exchange and sets a trigger that calls StartDropping. Update then
 * spawns the player once, adds the landing objective, and releases paired enemy and friendly
 * paratroopers at intervals.
 */
#region using directives

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion

namespace SkyDiveGame
{
    public static class Mission06Briefing
    {
        /// <summary>
        /// Entry i here is styled by entry i of MessageTypes. Both hold 14 entries, so a line added
        /// to one needs a matching entry in the other.
        /// </summary>
        public static string[] BriefingStrings = new string[] {  
           "Operation Divide and Conquer"
           , "- Infiltration"
           , ""
           , "Instructions" 
           , "- Infiltrate the defenses"
           , "- Deflate the security's sense of security"
           , "- Dehabilitate the land owners"
           , "- Exfiltrate the infiltration"
           ,"- Seperate the yolk from everything"
           ,"- Thresh the wheat"
           ,"- Fillet the mignon"
           ,"- Blast the past"
           ,"- Be honest unto yourself"
           ,"- Make it to Bree" };

        /// <summary>
        /// The Null entry pairs with the empty briefing string that acts as a spacer.
        /// </summary>
        public static BriefingMessages[] MessageTypes = new BriefingMessages[] {
            BriefingMessages.Title
            , BriefingMessages.TitleSubText
            , BriefingMessages.Null
            , BriefingMessages.InstructionHeading
            , BriefingMessages.InstructionSubText
            , BriefingMessages.InstructionSubText
            , BriefingMessages.InstructionSubText
            , BriefingMessages.InstructionSubText
            , BriefingMessages.InstructionSubText
            , BriefingMessages.InstructionSubText
            , BriefingMessages.InstructionSubText
            , BriefingMessages.InstructionSubText
            , BriefingMessages.InstructionSubText
            , BriefingMessages.InstructionSubText
        };
    }


    class Mission06 : GameplayScreen
    {
        /// <summary>
        /// Second plane, and the source of the enemy paratroopers spawned in Update.
        /// </summary>
        Plane enemyPlane01;

        /// <summary>
        /// Stores mission number 6 on the player record and sets the base screen's sky, cloud,
        /// lighting and spotlight fields before content loads.
        /// </summary>
        public Mission06() {
            GameStateManagementGame.PlayerOneID.CurrentMission = 6;
            addGodRays = true;
            intensity = 0.05f;
            sunHeight = 40000f; sunXpos = 0.4f;

            skyColor = Color.DarkBlue;
            cloudLayer1 = 50000f;
            cloudLayer2 = 11350f;
            cloudDensity1 = 0;
            cloudDensity2 = 150;

            particles = 0;
            AmbientLight = 0.4f;
            starBrightness = 0.3f;

            spotlightCount = 15;
            spotlightHeight = -1000;
        }

        public override void LoadContent() {
            // Called first; the steps below use base-screen members such as mainCamera, env and
            // fullSpriteSheetTexture.
            base.LoadContent();
            

            mainCamera.SetElevationMin( -10 );

            // main play
            plane = new Plane( new Vector2( -2000, -22100 ), 0, ref fullSpriteSheetTexture );
            plane.Thrust = 0.02f;
            plane.MaxSpeed = 6.2f;
            env.Add( plane );

            // another  plane
            enemyPlane01 = new Plane( new Vector2( -2100, -20000 ), 0, ref fullSpriteSheetTexture );
            enemyPlane01.Thrust = 0.03f;
            enemyPlane01.MaxSpeed = 6.4f;
            env.Add( enemyPlane01 );

            ScreenManager.GetBackground( 5, out bgTexture1 );
            ScreenManager.GetBackground( 6, out bgTexture2 );
            ScreenManager.GetBackground( 7, out bgTexture3 );
            ScreenManager.GetBackground( 3, out bgTexture4 );
            ScreenManager.GetBackground( 4, out bgTexture5 );

            bgInfo1.B = 0;
            bgInfo2.B = 0;
            bgInfo3.B = 0;

            // Every time enqueued here is paired with the text enqueued right after it, so the two
            // queues must gain entries in the same order and count.
            dialogueTimeQueue.Enqueue( 1000 );
            dialogueTextQueue.Enqueue( new DialogueStruct( "Finally, I get to test you men in battle.", SkyDiveGame.Text.TextModuleID.ActorOne ) );
            dialogueTimeQueue.Enqueue( 3000 );
            dialogueTextQueue.Enqueue( new DialogueStruct( "Radar has spotted another plane close-by.", SkyDiveGame.Text.TextModuleID.ActorOne ) );
            dialogueTimeQueue.Enqueue( 5000 );
            dialogueTextQueue.Enqueue( new DialogueStruct( "I personally selected the lot of you", SkyDiveGame.Text.TextModuleID.ActorOne ) );
            dialogueTimeQueue.Enqueue( 6000 );
            dialogueTextQueue.Enqueue( new DialogueStruct( "for this special mission.", SkyDiveGame.Text.TextModuleID.ActorOne ) );
            dialogueTimeQueue.Enqueue( 8000 );
            dialogueTextQueue.Enqueue( new DialogueStruct( "What're we doing here Captain?", SkyDiveGame.Text.TextModuleID.ActorTwo ) );
            dialogueTimeQueue.Enqueue( 10000 );
            dialogueTextQueue.Enqueue( new DialogueStruct( "Mind your own business and complete the mission.", SkyDiveGame.Text.TextModuleID.ActorOne ) );
            dialogueTimeQueue.Enqueue( 12000 );
            dialogueTextQueue.Enqueue( new DialogueStruct( "This is highly classified and you will", SkyDiveGame.Text.TextModuleID.ActorOne ) );
            dialogueTimeQueue.Enqueue( 14000 );
            dialogueTextQueue.Enqueue( new DialogueStruct( "not be receiving any medals for it.", SkyDiveGame.Text.TextModuleID.ActorOne ) );
            // Centre of the screen found by halving with shifts: 1280x720 gives (640, 360).
            Vector2 position = new Vector2();
            position.X = ScreenWidth >> 1;
            position.Y = ScreenHeight >> 1;

            dialogueTimeQueue.Enqueue( 16000 );
            // Random.Next excludes its upper bound, so each reply lands between 200 px left or
            // above and 199 px right or below the centre.
            dialogueTextQueue.Enqueue( new DialogueStruct( "Copy that", SkyDiveGame.Text.TextModuleID.Custom, position + new Vector2( random.Next( -200, 200 ), random.Next( -200, 200 ) ) ) );

            dialogueTimeQueue.Enqueue( 16500 );
            dialogueTextQueue.Enqueue( new DialogueStruct( "Roger that", SkyDiveGame.Text.TextModuleID.Custom, position + new Vector2( random.Next( -200, 200 ), random.Next( -200, 200 ) ) ) );

            dialogueTimeQueue.Enqueue( 16600 );
            dialogueTextQueue.Enqueue( new DialogueStruct( "Coffee Hat", SkyDiveGame.Text.TextModuleID.Custom, position + new Vector2( random.Next( -200, 200 ), random.Next( -200, 200 ) ) ) );

            dialogueTimeQueue.Enqueue( 16700 );
            dialogueTextQueue.Enqueue( new DialogueStruct( "Affirmative", SkyDiveGame.Text.TextModuleID.Custom, position + new Vector2( random.Next( -200, 200 ), random.Next( -200, 200 ) ) ) );

            dialogueTimeQueue.Enqueue( 16800 );
            dialogueTextQueue.Enqueue( new DialogueStruct( "Oooh Rah", SkyDiveGame.Text.TextModuleID.Custom, position + new Vector2( random.Next( -200, 200 ), random.Next( -200, 200 ) ) ) );

            dialogueTimeQueue.Enqueue( 17000 );
            dialogueTextQueue.Enqueue( new DialogueStruct( "In the pipe 5x5", SkyDiveGame.Text.TextModuleID.Custom, position + new Vector2( random.Next( -200, 200 ), random.Next( -200, 200 ) ) ) );

            dialogueTimeQueue.Enqueue( 17200 );
            dialogueTextQueue.Enqueue( new DialogueStruct( "Yes Sir", SkyDiveGame.Text.TextModuleID.Custom, position + new Vector2( random.Next( -200, 200 ), random.Next( -200, 200 ) ) ) );

            dialogueTimeQueue.Enqueue( 17300 );
            dialogueTextQueue.Enqueue( new DialogueStruct( "10-4", SkyDiveGame.Text.TextModuleID.Custom, position + new Vector2( random.Next( -200, 200 ), random.Next( -200, 200 ) ) ) );

            // Twenty more replies. Reply i is timed at 18000 plus i times 100 to 119, so the last
            // falls between 19900 and 20261, all before "Go on men" at 21100. The random step can
            // make neighbouring times out of order.
            for ( int i = 0; i < 20; i++ ) {
                dialogueTimeQueue.Enqueue( 18000 + ( i * ( 100 + random.Next( 20 ) ) ) );
                dialogueTextQueue.Enqueue( new DialogueStruct( "10-4", SkyDiveGame.Text.TextModuleID.Custom, position + new Vector2( random.Next( -200, 200 ), random.Next( -200, 200 ) ) ) );
            }

            dialogueTimeQueue.Enqueue( 21100 );
            dialogueTextQueue.Enqueue( new DialogueStruct( "Go on men", SkyDiveGame.Text.TextModuleID.ActorOne ) );
            // Fires at the same value as the "Go on men" line and calls StartDropping.
            new Trigger<Plane>( StartDropping, game, 21100f );

            SoundEngine.PlaySong( SongID.SongFour, false );
        }

        public override void Update( GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen ) {
            base.Update( gameTime, otherScreenHasFocus, coveredByOtherScreen );

            // Spawns the player from the main plane, points the camera at the player's index in
            // env and adds the landing objective. One trigger completes the objective and the
            // other fails it. With objectivesRequiredForComplete at 1, this objective alone
            // completes the mission.
            if ( startDropping && playerSpawned == false ) {
                SpawnPlayer( ref plane, 90 );

                mainCamera.Follow = env.IndexOf( player );

                Objective landOnRoof;
                AddObjective( "Land on the roof of Sager Industries", out landOnRoof );

                new Trigger<Player>( landOnRoof.SetComplete, game, new Vector2( 0f, 0f ), new Vector2( 100000f, 1f ), ref player );
                new Trigger<Player>( landOnRoof.SetFailed, game, ref player );

                objectivesRequiredForComplete = 1;
            }

            // Compares dropTime times 1000 with 850, so a dropTime of 0.86 passes. Resetting to 0
            // rather than subtracting discards any excess. Counter stops the drops after 25
            // rounds, each releasing one enemy and one friendly trooper.
            if ( dropTime * 1000 > 850f && counter < 25 ) {
                dropTime = 0;
                counter++;

                Paratrooper enemyTrooper;
                SpawnParatrooper( ref enemyPlane01, 1, out enemyTrooper );

                // Either trigger opens the chute, whichever meets its condition first. The enemy
                // opens below an altitude from 10000 to 10999 or below 30 health.
                new Trigger<Paratrooper>( enemyTrooper.OpenChute, game, enemyTrooper.GetAltitude,
                            10000 + random.Next(0,1000), Comparison.LesserThan );
                new Trigger<Paratrooper>( enemyTrooper.OpenChute, game, enemyTrooper.GetHealth,
                            30, Comparison.LesserThan );

                Paratrooper friendlyTrooper;
                SpawnParatrooper( ref plane, 0, out friendlyTrooper );

                // Friendly troopers open lower than the enemy, below an altitude from 8000 to
                // 8999, or when their health drops under 40.
                new Trigger<Paratrooper>( friendlyTrooper.OpenChute, game, friendlyTrooper.GetAltitude,
                            8000 + random.Next( 0, 1000 ), Comparison.LesserThan );
                new Trigger<Paratrooper>( friendlyTrooper.OpenChute, game, friendlyTrooper.GetHealth,
                            40, Comparison.LesserThan );
            }
        }
    }
}
