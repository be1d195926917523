/*
 * Enumerations shared by gameplay, UI and saving, plus a helper that picks a random member of any
 * enum. Members take integer values in declaration order unless set explicitly. Unity's
 * JsonUtility stores enum fields as those integers, so reordering Episode or CharacterPartType
 * changes how existing saves are read back.
 */
using UnityEngine;

public class Enums {

    public enum Direction {
        Left,
        Right,
        Up,
        Down,
    }

    public enum GraphicsQuality {
        HD,
        SD
    }

    public enum TutorialArrows {
        BrakeSpin,
        GasSpin,
    }

    public enum PacketType{
        Episode,
        Car,
        Character,
    }

    public enum CarPacketType {
        CarUpdate,
        CarKey,
    }

    public enum CarUpgrade {
        TopSpeed,
        Spin,
        Suspension,
        Tires,
    }

    public enum GameMode {
        Normal,
        Challenge,
        Boss
    }

    public enum Feedback {
        Giftbox,
        Repair,
        Hit,
        Death,
        Attention,
        NewHighScore,
        Boost,
        Achievement,
    }

    /// <summary>
    /// Explicit sizes that double at each step: Short is 32768, Medium 65536 and Long 131072.
    /// </summary>
    public enum TerrainLength {
        Short = 32 * 1024,
        Medium = 32 * 1024 * 2,
        Long = 32 * 1024 * 4
    }

    public enum BlockLength {
        Short,
        Medium,
        Long
    }

    public enum BlockType {
        Noise,
        Generated,
        Drawn
    }

    public enum Achievement {
        Flips,
        TotalMetersJumped,
        MetersTravelled,
        Deaths,
        OpenedPackets,
        CustomizedCharacter,
        NameChanged
    }

    public enum BoosterItems {
        BoosterOneShot,
        Downforce,
        FlyingOneShot,
        GlideBonus,
        ImmortalityOneShot,
        PrizePicker,
        SpeedBonus,
        LevelTripBonus,
        LandingBoost,
        DamageReducer
    }

    public enum ItemType {
        Consumable,
        Durable
    }

    public enum GUIPosition {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    /// <summary>
    /// Declaration order numbers these from Background as 0 up to Foreground as 15.
    /// </summary>
    public enum SpriteLayer {
        Background,
        StuffBehindRoad,
        Coins,
        Road,
        StuffFrontOfRoad,    
        RoadActiveObjects,  
        StuffBehindBoss,    
        BossBody,            
        BossCar,             
        StuffFrontOfBoss,    
        StuffBehindPlayer,   
        PlayerBody,          
        PlayerCar,           
        StuffFrontOfPlayer,  
        RoadForegroundStaticObjects,
        Foreground           
    }

    public enum ScrollDirection {
        Horizontal,
        Vertical
    }

    public enum CreditType {
        All,
        Credits,
        PremiumCredits
    }

    public enum CutScene{
        PreScene, AfterScene
    }

        
    public enum TimeScale {  Slow, Normal, Stop }

    public enum UIState {  Menu, Game, Pause, Gameover, Settings }

    public enum Language {
        Auto,
        English,
        Finnish,
        Spanish,
        Russian,
        Italy,
        Chinese,
        Korean,
    }

    /// <summary>
    /// Each member maps to a car class in BellariaUtils.CreateVehicle, in the same order that
    /// PlayerProgression.CreateBaseVehicles builds its list.
    /// </summary>
    public enum Vehicle {
        First, Second, Third, Fourth
    }

    public enum AndroidFamily {
        Two, Four
    }

    public enum ClockFormat {
        Basic, WatchClock, Casual
    }

    public enum CharacterPartType {
        Hat,
        Hair,
        Face,
        Clothes,
        Body
    }

    /// <summary>
    /// Only the first three members have classes in CreateEpisode and CreateBaseEpisodes, so
    /// CandyOne and BeachOne become CityOne in CreateEpisode.
    /// </summary>
    public enum Episode {
        CityOne, 
        CanyonOne, 
        WinterOne,
        CandyOne,
        BeachOne
    }

    /*****************************************/
    /* ROAD / BLOCK ENUMS                    */
    /*****************************************/

    public enum CarType {
       RearWheelDrive,
       FourWheelDrive,
       SixWheelDrive 
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so every member is equally likely. An
    /// enum with no members makes GetValue(0) throw, and a non-enum T makes Enum.GetValues throw
    /// ArgumentException.
    /// </summary>
    public static T GetRandomEnum<T>()
    {
        System.Array A = System.Enum.GetValues(typeof(T));
        T V = (T)A.GetValue(UnityEngine.Random.Range(0, A.Length));
        return V;
    }
}
