using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace SkyDiveGame
{
    // Enum describing the different states the game can be in at runtime
    enum GameState
    {
        NotLoaded,    // Game state is currently set to no level
        Running,      // Game state is currently set to in a level
        Paused        // Game state is currently set to paused
    };

    // Navigation Actions

    public enum Actions
    {
        // Action on a bullet-based gun
        FireWeapon,

        // Action on a box, ammo, or item
        ContextSensitive,
        Reload,
        Grab,
        // Action to use your own parachute. If already open, this will allow you to open another.
        UseOwnChute,
        // Action on someone else's parachute only! Forces them to open it sooner. Action on yours will throw you off.
        PullOthersChute,
        /// <summary>
        /// No comment in this enum says what this action does.
        /// </summary>
        CutOthersChute,

        NextItem,
        PrevItem,

        Dive,
        Slow,
    }

    public enum SongID
    {
        SongOne,
        SongTwo,
        SongThree,
        SongFour,
    }

}
