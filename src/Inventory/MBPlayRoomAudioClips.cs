using UnityEngine;

/// <summary>
/// The play room's sound clips, set in its level; the one in the scene is Instance.
/// </summary>
public class MBPlayRoomAudioClips : MonoBehaviour
{
    /// <summary>
    /// Played when the show time section starts.
    /// </summary>
    public AudioClip ShowTime;

    public static MBPlayRoomAudioClips Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }
}
