/*
 * Sets up and runs the final gameplay level. The constructor fixes lighting, sky, cloud and
 * particle settings and marks mission 10 as current on PlayerOneID. LoadContent places the
 * player's plane and a red enemy plane, fetches five backgrounds, starts a song, creates a trigger
 * tied to StartDropping and queues timed dialogue lines. Update waits for the inherited
 * startDropping flag and then, once only, puts the player into the world at the plane's position
 * and velocity and points the camera at it.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SkyDiveGame.Text;

#endregion

namespace SkyDiveGame
{
    class Mission10 : GameplayScreen
    {
        Plane enemyPlane;

        public Mission10() : base()
        {
            // Set in the constructor, before LoadContent or any Update, so anything reading
            // CurrentMission during loading already sees 10.
            GameStateManagementGame.PlayerOneID.CurrentMission = 10;
            addGodRays = true;
            intensity = 1.0f;
            AmbientLight = 1.0f;
            BackgroundLight = 1.0f;
            sunHeight = -15000f;
            sunXpos = 0.9f;
            skyColor = Color.PaleVioletRed;
            cloudLayer1 = 60000;
            cloudLayer2 = 14000;
            cloudDensity1 = 35;
            cloudDensity2 = 23;
            starBrightness = 0.5f;

            particles = 500;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            mainCamera.SetElevationMin(-10);
            // Both planes share x = -1000; the player's plane starts at y = -140000 and the enemy
            // at y = -11800. Each is added to env, which the camera later indexes.
            plane = new Plane(new Vector2(-1000, -140000), 0, ref fullSpriteSheetTexture);
            plane.Thrust = 0.04f;
            plane.MaxSpeed = 6.2f;
            env.Add(plane);

            enemyPlane = new Plane(new Vector2(-1000, -11800), 0, ref fullSpriteSheetTexture);
            // The enemy gets more thrust than the player's plane (0.05 against 0.04) and a higher
            // top speed (6.4 against 6.2).
            enemyPlane.Thrust = 0.05f;
            enemyPlane.MaxSpeed = 6.4f;
            enemyPlane.Color = Color.Red;
            env.Add(enemyPlane);

            // Load background textures from the content manager
            ScreenManager.GetBackground(0, out bgTexture1);
            // Indices 0 to 4 fill bgTexture1 to bgTexture5 in order.
            ScreenManager.GetBackground(1, out bgTexture2);
            ScreenManager.GetBackground(2, out bgTexture3);
            ScreenManager.GetBackground(3, out bgTexture4);
            ScreenManager.GetBackground(4, out bgTexture5);

            // Built with StartDropping as its callback, the game and the value 3000.
            new Trigger<Plane>(StartDropping, game, 3000);
            SoundEngine.PlaySong(SongID.SongFour, false);

            // Times and lines go into two parallel queues and are always enqueued as a pair, so
            // the nth time belongs to the nth line. Adding or dropping one side alone shifts every
            // later pairing. The 23 times rise strictly, from 1000 to 52000.
            dialogueTimeQueue.Enqueue(1000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Wait, I thought this was over", TextModuleID.ActorTwo));

            dialogueTimeQueue.Enqueue(3000);
            dialogueTextQueue.Enqueue(new DialogueStruct("You don't know just how over it is?", TextModuleID.ActorOne));

            dialogueTimeQueue.Enqueue(5000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Thanks for playing!", TextModuleID.ActorOne));

            dialogueTimeQueue.Enqueue(7000);
            dialogueTextQueue.Enqueue(new DialogueStruct("But I'm still playing!", TextModuleID.ActorTwo));

            dialogueTimeQueue.Enqueue(9000);
            dialogueTextQueue.Enqueue(new DialogueStruct("I don't get what you're trying to say.", TextModuleID.ActorTwo));
            
            dialogueTimeQueue.Enqueue(11000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Good-", TextModuleID.ActorOne));

            // Only 500 after the previous time, so this line follows the cut-off "Good-" closely;
            // 35500 below is spaced the same way.
            dialogueTimeQueue.Enqueue(11500);
            dialogueTextQueue.Enqueue(new DialogueStruct("*radio* Yoyoyoyooyoyo!", TextModuleID.ActorTwo));

            dialogueTimeQueue.Enqueue(14000);
            dialogueTextQueue.Enqueue(new DialogueStruct("I thought I sentenced you to flight time.", TextModuleID.ActorOne));

            dialogueTimeQueue.Enqueue(16000);
            dialogueTextQueue.Enqueue(new DialogueStruct("*radio* No way bro", TextModuleID.ActorTwo));

            dialogueTimeQueue.Enqueue(18000);
            dialogueTextQueue.Enqueue(new DialogueStruct("Ya I think I saved him in the first mission", TextModuleID.ActorTwo));

            dialogueTimeQueue.Enqueue(20000);
            dialogueTextQueue.Enqueue(new DialogueStruct("You can do that!?", TextModuleID.ActorOne));
            
                dialogueTimeQueue.Enqueue(22000);
                dialogueTextQueue.Enqueue(new DialogueStruct("Totally saved him just before the dirt", TextModuleID.ActorTwo));

            dialogueTimeQueue.Enqueue(24000);
                dialogueTextQueue.Enqueue(new DialogueStruct("Ok, well that's too bad.", TextModuleID.ActorOne));

                dialogueTimeQueue.Enqueue(30000);
                dialogueTextQueue.Enqueue(new DialogueStruct("I wonder if anyone cares about credits?", TextModuleID.ActorTwo));

            dialogueTimeQueue.Enqueue(32000);
                dialogueTextQueue.Enqueue(new DialogueStruct("Probably not because credits suck", TextModuleID.ActorOne));

                dialogueTimeQueue.Enqueue(35000);
                dialogueTextQueue.Enqueue(new DialogueStruct("Well anyways, I'd like to give a shout out to-", TextModuleID.ActorTwo));

                dialogueTimeQueue.Enqueue(35500);
                dialogueTextQueue.Enqueue(new DialogueStruct("*radio*-Imma let you finish", TextModuleID.ActorTwo));

                dialogueTimeQueue.Enqueue(37000);
                dialogueTextQueue.Enqueue(new DialogueStruct("*radio*But Alex and Sam", TextModuleID.ActorTwo));

                dialogueTimeQueue.Enqueue(39000);
                dialogueTextQueue.Enqueue(new DialogueStruct("*radio* can make one moderate-ish game!", TextModuleID.ActorTwo));

            dialogueTimeQueue.Enqueue(42000);
                dialogueTextQueue.Enqueue(new DialogueStruct("Can you seriously can it and wait?", TextModuleID.ActorTwo));

            dialogueTimeQueue.Enqueue(44000);
                dialogueTextQueue.Enqueue(new DialogueStruct("*radio* Sorry brah", TextModuleID.ActorTwo));

                dialogueTimeQueue.Enqueue(50000);
                dialogueTextQueue.Enqueue(new DialogueStruct("Thanks for playing!", TextModuleID.ActorOne));

            dialogueTimeQueue.Enqueue(52000);
                dialogueTextQueue.Enqueue(new DialogueStruct("Yes, thank you!", TextModuleID.ActorTwo));
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // call inherited (This is important)
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // The spawn check runs only while the screen is active, and only after the base update
            // has run.
            if (!IsActive)
                return;

            // counter acts as a once-only latch. It is 0 until the first frame with startDropping
            // set, and incrementing it at the start keeps the block from running again on later
            // frames.
            if(startDropping)
                if (counter == 0)
                {
                    counter++;

                    // The player takes over the plane's position and velocity, so it starts where
                    // the plane is and keeps moving the way the plane was moving.
                    player.Position = plane.Position;
                    player.Velocity = plane.Velocity;
                    player.Mass = 90;
                    player.UseLastLevelDrag();
                    // env.Add must come before env.IndexOf below, so that the camera gets the
                    // player's own index in env.
                    env.Add(player);
                    playerSpawned = true;

                    mainCamera.Follow = env.IndexOf(player);
                }
        }
    }
}
