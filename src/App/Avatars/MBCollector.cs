using UnityEngine;

/// <summary>
/// Sits on the root of the wait hall's data level. The scenes loaded later depend on the prefabs
/// it holds, so once started it keeps them across level loads.
/// </summary>
public class MBCollector : MonoBehaviour
{
    private bool _started;

    public static MBCollector Instace { get; private set; }

    void Awake()
    {
        Instace = this;
    }

    void OnDestroy()
    {
        if (Instace == this)
        {
            Instace = null;
        }
    }

    public void StartOnce()
    {
        if (_started)
        {
            return;
        }
        _started = true;
        Object.DontDestroyOnLoad(gameObject);
    }
}
