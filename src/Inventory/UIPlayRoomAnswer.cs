using UnityEngine;

/// <summary>
/// The play room's answer dialog of the question mode, opened modal between two note sections; the one
/// in the scene is Instance.
/// </summary>
public class UIPlayRoomAnswer : MBDlgBase
{
    public static UIPlayRoomAnswer Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }
}
