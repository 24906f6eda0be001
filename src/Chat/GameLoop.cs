using App.Avatars;
using Metadata;

/// <summary>
/// The world of a waiting room: the room's shared state while the player is in it.
/// </summary>
public class GameLoop : GameWorld
{
    /// <summary>
    /// What the room counts for everybody in it.
    /// </summary>
    public class RoomState
    {
        public int total_bless_value;
    }

    private RoomState _room = new RoomState();

    /// <summary>
    /// The waiting room the player is in, or null outside one.
    /// </summary>
    public static GameLoop Current()
    {
        return GameWorld.GetWorldHost() as GameLoop;
    }

    /// <summary>
    /// Enters the room that the server let the player in: its members come with the room's notices, which the
    /// waiting room's controller reads.
    /// </summary>
    public static GameLoop Enter(int roomId)
    {
        GameLoop world = new GameLoop();
        GameSession.Instance().Reset();
        GameSession.Instance().SetCurrRoomID(roomId);
        RoleRoster.Instance().Clear();
        PlayerManager.GetInstance().Clear();
        Data.UIControllerProvider.GetWaitingRoomController();
        return world;
    }

    /// <summary>
    /// Back from the room's dance: the play room is left, and the waiting room is the world again, with its
    /// players and its screen as they were, or as the room's notices told meanwhile.
    /// </summary>
    public static GameLoop Back()
    {
        PlayRoomWorld.Current().Leave();
        GameLoop world = new GameLoop();
        Data.UIControllerProvider.GetWaitingRoomController().Back();
        return world;
    }

    /// <summary>
    /// Leaves the waiting room for the hall's world.
    /// </summary>
    public static void Leave()
    {
        RoleCreateRoom2.Enter();
    }

    public RoomState GetRoomState()
    {
        return _room;
    }

    public override WorldType GetWorldType()
    {
        return WorldType.WaitRoom;
    }

    private SpawnLocation _spawnLocation;

    /// <summary>
    /// The id of the room's scene, by which its level is joined.
    /// </summary>
    public int GetWorldId()
    {
        return GameSession.Instance().GetSceneId();
    }

    /// <summary>
    /// Keeps where the local player appears in the room, until Update puts him there.
    /// </summary>
    public void SetSpawnLocation(SpawnLocation location)
    {
        _spawnLocation = location;
    }

    /// <summary>
    /// Run by the room's screen every frame: puts the local player at the spawn location once his
    /// model is there.
    /// </summary>
    public void Update()
    {
        LocalPlayer player = LocalPlayer.GetInstance();
        if (_spawnLocation != null && player != null && player.GetAvatar() != null)
        {
            player.BuildAvatar(_spawnLocation.Position, _spawnLocation.Rotation, GetWorldType());
            _spawnLocation = null;
        }
    }
}
