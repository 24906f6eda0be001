using UnityEngine;

/// <summary>
/// The test console object of a level: while a level carries it with AutoStart set, the waiting room
/// starts the dance by itself.
/// </summary>
public class MBConsole : MonoBehaviour
{
    public static bool whetherAutoStart;

    /// <summary>
    /// Set in the level's layout.
    /// </summary>
    public bool AutoStart;

    void Awake()
    {
        whetherAutoStart = AutoStart;
    }

    void OnDestroy()
    {
        whetherAutoStart = false;
    }
}
