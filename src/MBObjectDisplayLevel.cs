/*
 * Groups scene objects into display levels 0 to 3 in a static registry so they can be switched on
 * or off by level. Each instance registers under its clamped level in Awake and unregisters in
 * OnDestroy. EnableAll(n) activates levels n down to 0 and deactivates every level above n, while
 * DisableAll(n) deactivates levels n through 3. For example, EnableAll(1) activates levels 1 and 0
 * and deactivates levels 3 and 2.
 */
using System.Collections.Generic;
using UnityEngine;


class MBObjectDisplayLevel : MonoBehaviour
{
    public int level;
    /// <summary>
    /// Shared by all instances; entries are removed only in OnDestroy.
    /// </summary>
    static Dictionary<int, List<MBObjectDisplayLevel>> _mDisplayLevels = new Dictionary<int, List<MBObjectDisplayLevel>>();

    void Awake()
    {
        // Clamping keeps the keys within 0 to 3, the range that EnableAll and DisableAll loop
        // over.
        level = Mathf.Clamp(level, 0, 3);
        List<MBObjectDisplayLevel> list;
        _mDisplayLevels.TryGetValue(level, out list);
        if (list == null)
        {
            list = new List<MBObjectDisplayLevel>();
            _mDisplayLevels.Add(level, list);
        }
        list.Add(this);                
    }

    public static void EnableAll(int level)
    {
        for (int i = level; i >= 0; --i)
        {
            _Enable(i);
        }
        for (int i = 3; i > level; --i)
        {
            _Disable(i);
        }
    }

    public static void DisableAll(int level)
    {
        for (int i = level; i < 4; ++i)
        {
            _Disable(i);
        }
    }

    static void _Enable(int level)
    {
        List<MBObjectDisplayLevel> list;
        _mDisplayLevels.TryGetValue(level, out list);
        if (list == null)
        {
            return;
        }
        foreach (MBObjectDisplayLevel mb in list)
        {
            // The null check skips objects Unity has destroyed, and objects already active are
            // left alone.
            if (null != mb && !mb.gameObject.GetActive())
            {
                mb.gameObject.SetActiveDeeply(true);
            }
        }
    }

    static void _Disable(int level)
    {
        List<MBObjectDisplayLevel> list;
        _mDisplayLevels.TryGetValue(level, out list);
        if (list == null)
        {
            return;
        }
        foreach (MBObjectDisplayLevel mb in list)
        {
            if (null != mb && mb.gameObject.GetActive())
            {
                mb.gameObject.SetActiveDeeply(false);
            }
        }
    }

    void OnDestroy()
    {
        List<MBObjectDisplayLevel> list;
        _mDisplayLevels.TryGetValue(level, out list);
        if (list == null)
        {
            return;
        }
        list.Remove(this);
    }
}
