/*
 * Declares shared enums and one struct used across the game, covering camera modes, comics pages,
 * dialogs, tutorials, character and enemy states, ranks, menus, scenes and text alignment. None of
 * them carries behavior. Several members are aliases that share a value with another member. For
 * those, a switch cannot list both names as case labels, and ToString on such a value may return
 * either name.
 */
using UnityEngine;

public enum CameraControllerState
{
    Lerp,
    NoLerp,
    /// <summary>
    /// Default is an alias of Lerp, so it has value 0 and is not a third state.
    /// </summary>
    Default = Lerp
}

public enum ComicsPicture
{
    Runner,
    Survival,
    Barrier,
    Sheep,
    PowerLifter,
    Pullers,
    Bullman,
    Hermes,
    Final,
    None
}

public enum DialogType
{
    None,
    FirstReally,
    SecondReally
}

public enum DifType
{
    Up,
    Down,
    NoDif,
    /// <summary>
    /// Less and More alias Up and Down, sharing values 0 and 1, so a switch cannot list both names
    /// of a pair.
    /// </summary>
    Less = Up,
    More = Down
}

public enum EPlayerEvent
{
    LevitationEnd,
    LevitationStart,
    LevitationNoCloak,
    JumpHard,
    Fly,
    DamageRun,
    DamageJump,
    LostSheep
}

/// <summary>
/// As a struct, assigning or storing it copies both the GameObject reference and the frame number.
/// </summary>
public struct FrameObject
{
    public GameObject gm;
    public int frame;
}

public enum GameTutorialType
{
    Jump,
    JumpOn,
    Market,
    Battle,
    Hide,
    /// <summary>
    /// Count equals 5, the number of tutorial types before it, so it can size an array indexed by
    /// this enum.
    /// </summary>
    Count
}

public enum GermesState
{
    NONE,
    FlyAway,
    CatchFly,
    TeaseIn,
    RunAway,
    TeaseAway,
    Beaten,
    Hidden,
    Distance,
    SheepHit
}

public enum GloryRank
{
    /// <summary>
    /// Values are not consecutive, for example 0, 1, 3, 5, 10. An int such as 2 or 4 is not a
    /// defined rank, and adding 1 to a rank does not give the next one.
    /// </summary>
    Master1 = 0,
    Master2 = 1,
    Master3 = 3,
    Master4 = 5,
    Master5 = 10,
    Master6 = 15,
    Master7 = 20,
    Master8 = 25,
    Master9 = 30,
    Master10 = 36,
    Master11 = 43,
    Master12 = 51,
    Master13 = 60,
    Master14 = 70,
    Master15 = 80,
    Master16 = 90,
    Master17 = 100,
    Master18 = 110,
    Master19 = 120,
    Master20 = 130
}

public enum HermesSantaState
{
    Fly,
    Charge,
    Pursuit,
    Fight,
    FlyAway,
    Hide
}

public enum HighscoreType
{
    Facebook,
    GameCenter,
    Google
}

public enum IconType
{
    Runners,
    Barriers,
    Sheeps,
    PowerLifters,
    Ropers,
    BullMans,
    Combo,
    Cloak,
    Coin,
    Death,
    HermesFight,
    HermesRun,
    NoCoin,
    OffGround,
    SheepCombo,
    SheepRider
}

public enum InterpolationState
{
    ShowUp,
    Hide,
    Loop,
    LAND
}

public enum LevelPackHints
{
    RunnerDeath,
    RunnerJump,
    BarrierDeath,
    BarrierJump,
    BarrierLevitation,
    SheepDeath,
    SheepDust,
    SheepRide,
    PowerlifterDeath,
    PowerlifterJump,
    PullersDeath,
    PullersJumpCenter,
    PullersJumpSide,
    PullersMegacoin,
    CowthrowerDeath,
    CowthrowerJump,
    CowthrowerFly
}

public enum LoadingScene
{
    MainMenu,
    Game,
    Market,
    LevelMenu
}

public enum MenuBackAnimState
{
    Start,
    MidStart
}

public enum MenuBackState
{
    ZoomOut,
    ZoomIn
}

public enum MissionScrollState
{
    Description,
    Terms,
    Confirm,
    ThankYou,
    NoMoney,
    Success
}

public enum MountainPhase
{
    Hide,
    Body,
    HeadHand
}

public enum OutfitItemAchieveType
{
    GOLD,
    MONEY,
    WIN_BATTLE,
    EVENT
}

public enum OutfitType
{
    HELMET,
    FACE
}

public enum PlayerEmotions
{
    /// <summary>
    /// HAPPY starts at 0, so the eight emotions run 0 to 7 and NONE is 8.
    /// </summary>
    HAPPY = 0,
    SUSPICIOUS,
    SCARY,
    HYSTERIC,
    ANGRY,
    ONSHEEP,
    ONBULL,
    BATTLE,
    NONE
}

public enum QueueType
{
    Enqueue,
    EnqueueFirst,
    EnqueueFirstForce,
    EraseEnqueue,
    EraseEnqueueForce,
    NotEnqueue,
    NotEnqueueForce
}

public enum ResultScreenState
{
    Hide,
    ShowMissions,
    ShowLeaderBoard
}

public enum RunEndType
{
    Death,
    Retry,
    Quit
}

public enum SantaHermesSheepPos
{
    /// <summary>
    /// With values -1 and 1, a position can be cast to int and used directly as a sign multiplier.
    /// </summary>
    Down = -1,
    Up = 1
}

public enum SantaPresentsState
{
    Hide,
    Fall
}

public enum SantaState
{
    Fly,
    Fight,
    Fall,
    Hide
}

public enum ScrollTittleType
{
    Coins,
    Hearth,
    Cow1,
    Cow2,
    Cow3
}

public enum SkyState
{
    Evening,
    Night,
    Sunrise,
    Day,
    /// <summary>
    /// BeforeNight aliases Evening, so both names have value 0.
    /// </summary>
    BeforeNight = Evening
}

public enum TextAlignmentEx
{
    Left,
    Center,
    Right,
    Wide
}

public enum ZeusType
{
    Casual,
    Angry,
    Lightnig
}
