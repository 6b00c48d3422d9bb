using System;
using SkyDiveGame.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame
{
    public delegate int TriggerIntDelegate();
    public delegate float TriggerFloatDelegate();
    public delegate void TriggerDelegate();
    
    /// <summary>
    /// Fields are private and the struct has no members, so nothing outside can read them.
    /// </summary>
    struct TextureStruct
    {
        Texture2D texture;
        Vector2 position;
        float scale;
        Color defaultColor;
        Color selectedColor;
        int flags;
    }

    struct LineStruct
    {
        string text;
        int indentation;
        int flags;
    }

    public enum BriefingMessages
    {
        Title,
        TitleSubText,
        InstructionHeading,
        InstructionSubText,
        NewAbilityHeading,
        NewAbilitySubText,
        ObjectiveHeading,
        ObjectiveSubText,
        TipHeading,
        TipSubText,
        Null,
    }

    public enum Comparison
    {
        GreaterThan,
        GreaterThanOrEqualTo,
        LesserThan,
        LesserThanOrEqualTo,
        EqualTo,
        NotEqualTo,
    }           

    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }

    /// <summary>
    /// Master follows the three camera positions and is not one of them.
    /// </summary>
    public enum ViewPosition
    {
        //these should really be called Left, Middle, Right, but they refer to the initial camera positions, so it makes more sense to call them this.
        Top,
        Mid,
        Bottom,
        Master,  
    }

    enum ExplosionType
    {
        Small,
        Medium,
        Large,
    }

    /// <summary>
    /// Values index areas of the shared sprite sheet, with None meaning no area.
    /// </summary>
    enum FullSpriteSheetDivision
    {
        Player,
        Cloud,
        Smoke,
        Explosion,
        Chute,
        Missile,
        Bullet,
        Plane,
        HealthBar,
        MissileLight,
        None,
    }

    public enum CarryType
    {
        Firearm,
        Item,
    }

    public enum ItemId
    {
        healthPack,
        healthBoost,
        extraAmmo,
        forceField,
        /// <summary>
        /// Set to -1 so that empty stays apart from healthPack, which is 0.
        /// </summary>
        empty = -1,
    }

    // Enum describing the different types of sounds we can have in the game, used to play back sounds from a particular type
    public enum Sounds
    {
        Rifle,
        Explosion,
        FletcherEquip,
        FletcherFire,
        FletcherReload,
        FletcherDryFire,        
        Punch,
        SmallBulletWhoosh,
        MissionStart,

        MenuSelect,
        MenuExit,

        Plane,

        MissileLaunch,
 
    }
}

namespace SkyDiveGame.Text
{
    /// <summary>
    /// Values are fixed explicitly, so a reorder leaves the stored ids unchanged.
    /// </summary>
    enum TextModuleID
    {
        ActorOne = 0,
        ActorTwo = 1,
        Credits = 2,
        Experience = 3,
        ItemDescription = 4,
        Custom = 5,
    }
}
