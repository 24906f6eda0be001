/*
 * Declares shared constants and contracts for several namespaces: enums, sbyte constant classes,
 * two data structs, two delegates and interfaces, with no logic of their own. Numeric values
 * matter wherever these enums are cast, stored or compared, so explicit assignments fix them and
 * each implicit member counts up by one from the member before it. IAudioBlockReceiver and
 * IBeatListener both extend IRestorable, so an implementer must also supply SaveOriginal and
 * RestoreOgriginal, and ILease extends IDisposable. Types declared without an access modifier
 * directly in a namespace are internal.
 */
#region Namespaces

using System;

#endregion

namespace Metadata
{
    /// <summary>
    /// Members are implicit, so Popular is 0 and Hide, the last, is 11; appending a member keeps
    /// existing values, while inserting one shifts every later value.
    /// </summary>
    public enum MusicStyle
    {
        Popular,
        DanceMusic,
        Rock,
        Latin,
        Jazz,
        Blues,		
        Rnb,		
        Hiphop,
        Rural,
        Classical,
        Other,
        Hide,
    }
    public enum RestrictType
    {
        Equip = 0,
        Own = 1,
        Consume = 2,
        BINDING_ITEM = 3
    }
    public enum MusicType
    {
        Normal, Star, Bubble, Vos, Taiko, StarTouch
    }
    public enum StarType
    {
        Crystal, Gold
    }
    /// <summary>
    /// NULL is 0, which is also default(TaskClearMode), so a field that was never set reads as
    /// NULL.
    /// </summary>
    public enum TaskClearMode
    {
        NULL = 0, DAY = 1, WEEK = 2, MONTH = 3, YEAR = 4, NEVER = 5
    }
    public enum TaskRelation
    {
        AND, OR
    }
    public enum TaskShowType
    {
        All, Main, Branch, Daily, Activity, RandTask, VIP
    }
    public enum TaskType
    {
        RandomTask, NormalTask, AwardTask
    }
    [Serializable()]
    public enum WorldType
    {
        LoginWorld, WaitHall, WaitRoom, PlayRoom, RoleCreateRoom, Shop, ItemBag, LauncherWorld, None
    }
    [Serializable()]
    public enum VipPrivilegeType
    {
        ChatColor = 0,
        NameColor = 1,
        ChatBubble = 2,
        StandAction = 3,
        WalkAction = 4,
        LeisureAction = 5,
        BeautyVAction = 6,
        BeautyPoseAction = 7,
        EndShowAction = 8
    }
    
    public enum ShopType
    {
        Common, Luxury, Lover, Invalid
    }
    [Serializable()]
    public enum PlayerMenuVisible
    {
        Detail, ChatWith, Attention, DelPlayer, Lover,
        Demise, ExpelMember, MakeClubMaster, MakeClubMinister, MakeClubMember,
        ClubInvite, ClubRecommend, FindTA, RideTogather
    }

    #region 系统引导
    public enum PlayerGuideType
    {
        General = 0, Shop = 1, ItemBag = 2, Action = 3, Task = 4, RoomList = 5
    }

    /// <summary>
    /// Every value is a distinct power of two, so events can be OR-ed into one int mask and tested
    /// with a bitwise AND; ShopOpened | ItemBagOpened is 4 + 256 = 260. No [Flags] attribute is
    /// applied, so ToString on such a combined value prints the number rather than member names.
    /// </summary>
    public enum PlayerGuideStateEvent
    {
        NewhandWaitRoomEntered = 1,
        NormalWaitRoomEntered = 2,
        ShopOpened = 4,
        ShopDIYPanelOpended = 8,
        TrialShop = 16,
        TrialDIY = 32,
        PersonelInfoOpened = 64,
        TaskPanelOpened = 128,
        ItemBagOpened = 256,
        TaskPanelClosed = 512,
        RechargePanelOpened = 1024,
        RoomListOpened = 2048,
        ActionPanelOpened = 4096,
        HoroscopePanelOpened = 8192,
    }

    /// <summary>
    /// Also single bits, but numbering starts at 1 and then goes to 4, so bit value 2 has no member
    /// here.
    /// </summary>
    public enum SystemPlayerGuideType
    {
        MainSystemGuide = 1,
        CreateRoomGuide = 4,
        ShoppingGuide = 8,
        ChatGuide = 16,
        ItemBagGuide = 32,
        TaskGuide = 64,
        VIPColorGuide = 128,
        StarGuide = 256,
        SyntheticGuide = 512
    }
    #endregion
}
namespace App
{
    enum Phase { Idle, Active, Done }
    internal enum Stage { Init, Load, Ready, Play, Pause, Finish }

    public enum Level { Low, Medium, High }
    /// <summary>
    /// Backward is -1, so None takes 0 and Forward 1, and the cast value works as a signed step of
    /// -1, 0 or +1.
    /// </summary>
    public enum Direction { Backward = -1, None, Forward }
    public enum Toggle { Off, On }
    public enum Tier { First, Second, Third }
    public enum Slope { Down = -1, Flat, Up }
    public enum Switch { Disabled, Enabled }
    public enum Grade { Poor, Fair, Good, Great, Excellent }
    public enum Rank { Alpha, Beta, Gamma, Delta, Epsilon, Zeta }
    /// <summary>
    /// Before is -1, so Start is 0 and Twelfth is 12; each member from Start on equals its count of
    /// steps after Start.
    /// </summary>
    public enum Offset { Before = -1, Start, Second, Third, Fourth, Fifth, Sixth, Seventh, Eighth, Ninth, Tenth, Eleventh, Twelfth }
    public enum Quality { Low, Medium, High, Ultra }
    public enum Speed { Slow, Normal, Fast }
    public enum Orientation { Horizontal, Vertical }
    internal enum Quadrant { First, Second, Third, Fourth }
    public enum Alignment { Left, Center, Right }
    public enum Mode { Single, Repeat }
    public enum Visibility { Hidden, Shown }
    public enum Corner { TopLeft, TopRight, BottomLeft, BottomRight }

    internal interface IClipPlayer
    {
        void PlayClip(string clipName, global::UnityEngine.Transform target, global::XYZBool positionAxes, global::XYZBool rotationAxes, bool loop, float speed);
    }
}
namespace Inventory
{
    public enum Gate { Open, Closed }
    public enum Tempo { Slow = 1, Medium = 2, Fast = 3, Rapid = 4 }
    /// <summary>
    /// Left, Center and Right take 0, 1 and 2 after Invalid = -1, and Extra jumps to 4, so the
    /// value 3 names no lane.
    /// </summary>
    public enum Lane { Invalid = -1, Left, Center, Right, Extra = 4 }
    /// <summary>
    /// Good, Great and Perfect count on from Miss = 1 to 2, 3 and 4, and Bonus is fixed at 7;
    /// default(Score2) is 0, which matches no member.
    /// </summary>
    public enum Score2 { Miss = 1, Good, Great, Perfect, Bonus = 7 }
    public enum Fade { In, Out }
    public enum Sync { Free, Locked }
    public enum Shuffle { Ordered, Random }
    internal enum Pan { Left, Right }
    public enum Loop { Once, Forever }

	/// <summary>
	/// Declaration order differs from value order: sorting by value gives Primary (1), Tertiary
	/// (2), Secondary (16).
	/// </summary>
	enum Channel { Primary = 1, Secondary = 16, Tertiary = 2 }


    interface ILevelControl
    {
        void ChangeToLevel(int level);

        bool GetVisible(global::UnityEngine.GameObject target, int layer, out bool visible);
    }

    interface IOctetsCodec
    {
        void Write(global::LANRAREL.Common.OctetsStream stream, uint value);

        global::LANRAREL.Common.OctetsStream Read(global::LANRAREL.Common.OctetsStream stream);
    }

    interface IPageInfo
    {
        [global::System.Runtime.CompilerServices.SpecialName]
        string GetTitle();

        [global::System.Runtime.CompilerServices.SpecialName]
        int GetIndex();

        [global::System.Runtime.CompilerServices.SpecialName]
        int GetCapacity();
    }
    public interface IRestorable
    {
        void SaveOriginal();

        void RestoreOgriginal();
    }

    public interface IAudioBlockReceiver : global::Inventory.IRestorable
    {
        SceneControllerType GetControllerType();

        global::UnityEngine.Object GetTarget();

        void OnAudioBlockChanged(float from, float to);
    }

    public interface IBeatListener : global::Inventory.IRestorable
    {
        void OnBeat(int beat);
    }

    public interface IPriority
    {
        int GetPriority();
    }
}
namespace Chat
{
    public enum Anchor { Top, Middle, Bottom }
    public enum Season { Spring, Summer, Autumn, Winter }
    /// <summary>
    /// Monday is pinned to 0, so Sunday is 6.
    /// </summary>
    public enum Weekday { Monday = 0, Tuesday, Wednesday, Thursday, Friday, Saturday, Sunday }

    /// <summary>
    /// Numbering starts at 1, so Desktop is 2 and default(Platform), 0, matches no member; a field
    /// that was never set can be told apart from either platform.
    /// </summary>
    internal enum Platform
    {
        Mobile = 1,
        Desktop
    }
    public enum Status
    {
        Idle,
        Running,
        Stopped
    }
    internal enum Region
    {
        Asia = 1,
        Europe,
        America
    }
    public enum Stance
    {
        Standing,
        Sitting,
        Lying,
        Kneeling
    }
    /// <summary>
    /// Values run 1 to 5 as sbyte constants; being const, they are copied into each calling
    /// assembly at compile time, so changing one needs its callers rebuilt.
    /// </summary>
    internal static class Grades
    {
        public const sbyte Low = (sbyte)1;

        public const sbyte Mid = (sbyte)2;

        public const sbyte High = (sbyte)3;

        public const sbyte Max = (sbyte)4;

        public const sbyte Ultra = (sbyte)5;
    }
    /// <summary>
    /// Powers of two, Mono 1, Stereo 2 and Surround 4, so they can also be OR-ed together without
    /// overlap.
    /// </summary>
    internal static class Channels
    {
        public const sbyte Mono = (sbyte)1;

        public const sbyte Stereo = (sbyte)2;

        public const sbyte Surround = (sbyte)4;
    }
    internal static class Defaults
    {
        public const sbyte Default = (sbyte)1;
    }

    /// <summary>
    /// Unset takes 0 and is therefore default(Version); Release is fixed at 6201.
    /// </summary>
    internal enum Version
    {
        Unset,
        Release = 6201,
    }
}

namespace App.Avatars
{
    /// <summary>
    /// Backed by byte, so every value must fit 0 to 255; Sand, Snow and Water count on from Grass
    /// to 2, 3 and 4, while Mud (15) sits numerically below Rock (16) though declared after it.
    /// </summary>
    public enum Terrain : byte { Grass = 1, Sand, Snow, Water, Rock = 16, Mud = 15 }
    public enum Vote : sbyte { Yes = 1, No = 2 }

    enum Unit { Single }
    enum Priority { Low, Normal, High }
    public enum Tint { Red, Green, Blue }
    public enum Balance { Debit, Credit }
    public enum Answer { Accept = 1, Decline = 2 }
    /// <summary>
    /// Overlay is 2 and Top is 3, so comparing or sorting by value places Overlay beneath Top even
    /// though Top is declared first.
    /// </summary>
    public enum Layer { Background, Middle, Top = 3, Overlay = 2 }
    /// <summary>
    /// Cancel, Retry and Ignore take 2, 3 and 4 from Ok = 1; Unknown is set apart at 101.
    /// </summary>
    public enum Response { Ok = 1, Cancel, Retry, Ignore, Unknown = 101 }
    /// <summary>
    /// None is declared last but holds 0, so it is also default(Action2).
    /// </summary>
    public enum Action2 { Attack = 1, Defend, Heal, Flee, None = 0 }
    public enum Zone { North, East, South, West, Center }
    public enum Pose { Stand, Wave, Dance }
    public enum Shape { Circle, Square, Triangle }
    public enum Marker { Primary = 1 }
    public enum Timing { Instant, Short, Medium, Long, Forever }
    enum Sequence : sbyte { One = (sbyte)1, Two, Three, Four }
    enum Choice { No, Yes }
    /// <summary>
    /// Lowest is -1, which puts each of Zero to Seven at the value its name says.
    /// </summary>
    public enum Magnitude { Lowest = -1, Zero, One, Two, Three, Four, Five, Six, Seven }
    public enum Rarity { Common, Uncommon, Rare, Epic, Legendary, Mythic, Divine }
    public enum Element { Fire, Water, Earth, Air }
    public enum Wind { Calm, Breeze, Gale, Storm }
    /// <summary>
    /// Gold holds 0 and Unranked 3, so an ascending sort by value lists Gold first.
    /// </summary>
    public enum Ranking { Gold, Silver, Bronze, Unranked }
    public interface IEventSource
    {
        void Subscribe(IEventListener listener);

        void Unsubscribe(IEventListener listener);

        int GetCount();

        string GetLabel();
    }
    /// <summary>
    /// Overload resolution picks by the value's static type: an int binds to the int overload,
    /// while a double has no implicit conversion to float and falls to the object overload, boxed.
    /// A bare null literal fits both the string and GameObject overloads and does not compile
    /// without a cast.
    /// </summary>
    internal interface ITriggerable
    {
        void Trigger(string name, int index, TriggerKind kind, global::UnityEngine.Vector2 value);

        void Trigger(string name, int index, TriggerKind kind, int value);

        void Trigger(string name, int index, TriggerKind kind, float value);

        void Trigger(string name, int index, TriggerKind kind, global::UIAtlas atlas, string spriteName);

        void Trigger(string name, int index, TriggerKind kind, string value);

        void Trigger(string name, int index, TriggerKind kind, global::UnityEngine.GameObject value);

        void Trigger(string name, int index, TriggerKind kind, bool value);

        void Trigger(string name, int index, TriggerKind kind, object value);

        void Trigger(string name, int index, TriggerKind kind);

        void Trigger(string name, TriggerKind kind);

        void Trigger(string name, TriggerKind kind, global::UnityEngine.Vector2 value);

        void Trigger(string name, TriggerKind kind, int value);

        void Trigger(string name, TriggerKind kind, float value);

        void Trigger(string name, TriggerKind kind, global::UIAtlas atlas, string spriteName);

        void Trigger(string name, TriggerKind kind, string value);

        void Trigger(string name, TriggerKind kind, global::UnityEngine.GameObject value);

        void Trigger(string name, TriggerKind kind, bool value);

        void Trigger(string name, TriggerKind kind, object value);

        void SetTriggerEvent(ITriggerable source);
    }

    internal interface IItemFinder
    {
        bool TryFind(int id);

        bool TryFindItem(int id, out global::UnityEngine.GameObject item);
    }

    internal interface IEntryCondition
    {
        bool CanEnter(global::Metadata.GameStatusBase status);
    }

    internal interface IPausable
    {
        void Pause();

        void Resume();
    }

    /// <summary>
    /// Extending IDisposable lets an implementer be held in a using statement, which calls Dispose
    /// when the block exits.
    /// </summary>
    public interface ILease : global::System.IDisposable
    {
        bool IsActive();
    }

    internal interface IOneTimeStarter
    {
        void StartOnce();
    }
}
namespace Data
{
    /// <summary>
    /// Each member is one bit, and 64 is the highest single bit an sbyte can hold; OR-ing all seven
    /// gives 127, which is sbyte.MaxValue.
    /// </summary>
    internal enum Permissions : sbyte { Read = (sbyte)1, Write = (sbyte)2, Execute = (sbyte)4, Delete = (sbyte)8, Share = (sbyte)16, Admin = (sbyte)32, Guest = (sbyte)64 }
    public enum Ownership { Owned, Leased }
    public enum Gender2 { Male, Female }

    public enum Availability { Unavailable, Available }
    /// <summary>
    /// A value type, so assigning or passing a SongInfo copies every field, but Labels is an array
    /// reference and the copy shares the same array with its source.
    /// </summary>
    public struct SongInfo
    {
        public int Id;
        public int SortOrder;
        public string Title;
        public string Artist;
        public float Duration;
        public Metadata.Difficulty Difficulty;
        /// <summary>
        /// Bpm and Rank are ushort, limited to 0 to 65535.
        /// </summary>
        public ushort Bpm;
        public ushort Rank;
        public Metadata.Language Language;
        public string Name;
        public bool IsLocked;
        public bool IsNew;
        public bool IsFeatured;
        public Metadata.MusicStyle Style;
        public Metadata.MusicLabel[] Labels;
        public Metadata.MusicType Kind;
        public int Price;
        public bool IsEnabled;
    }
    /// <summary>
    /// default(GridPosition) is (0, 0), so an unset position cannot be told apart from the origin.
    /// </summary>
    public struct GridPosition
    {
        public int X;
        public int Y;
    }
    public enum Access { Denied, Granted }
    public enum Cycle { First, Second, Third, Fourth, Fifth }
    public enum Reward { Coins, Gems, Tickets, Items, Badges }
}
namespace App.Transforms
{
    public delegate void ItemReceivedHandler(global::Chat.ReceivedItem item);
    public delegate void CountChangedHandler(int count);
    public enum LoadPhase
    {
        Idle,
        Loading,
        Done
    }
    public interface IWebItemProvider
    {
        void Refresh(global::WebItem item, LoadPhase phase);

        global::System.Collections.Generic.List<global::WebItem> GetItems();
    }
}
