using UnityEngine;
using App.Avatars;

/// <summary>
/// Where the local player appears in the waiting room: the place the server gave him, facing the
/// camera (180 degrees about y).
/// </summary>
public class SpawnLocation
{
    public readonly Vector3 Position;

    public readonly Quaternion Rotation;

    public SpawnLocation(Vector3 position, Quaternion rotation)
    {
        Position = position;
        Rotation = rotation;
    }

    /// <summary>
    /// The spawn of the local player as the server placed him.
    /// </summary>
    public static SpawnLocation GetCurrent()
    {
        return new SpawnLocation(LocalPlayer.GetInstance().GetDestination(), Quaternion.Euler(0, 180, 0));
    }
}
