/*
 * Keeps a process-wide registry of UI controllers keyed by the name each controller reports
 * through GetName. Adding is refused for null or for a name already present, so the first
 * controller registered under a name stays until it is removed. Lookups return null for unknown
 * names, and the generic form also returns null when the stored controller is not a T.
 * ClearUIController calls Release on each controller before emptying the map.
 */
using System.Collections.Generic;

public static class UIControllerManager
{
    private static Dictionary<string, Data.UIControllerBase> _controllerMap = new Dictionary<string, Data.UIControllerBase>();

    public static T GetUIController<T>(string name) where T : Data.UIControllerBase
    {
        Data.UIControllerBase controller = UIControllerManager.GetUIController(name);
        if (controller != null)
        {
            return controller as T;
        }
        return null;
    }

    public static Data.UIControllerBase GetUIController(string name)
    {
        Data.UIControllerBase result = null;
        if (UIControllerManager._controllerMap.TryGetValue(name, out result))
        {
            return result;
        }
        return null;
    }

    public static bool AddUIController(Data.UIControllerBase controller)
    {
        if (controller != null && !UIControllerManager.ContainsUIController(controller.GetName()))
        {
            UIControllerManager._controllerMap.Add(controller.GetName(), controller);
            return true;
        }
        return false;
    }

    public static bool ContainsUIController(string name)
    {
        return UIControllerManager._controllerMap.ContainsKey(name);
    }

    public static bool RemoveUIController(string name)
    {
        if (UIControllerManager._controllerMap.ContainsKey(name))
        {
            UIControllerManager._controllerMap.Remove(name);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Removes by name, so it removes whatever controller is stored under that name, even a
    /// different instance.
    /// </summary>
    public static bool RemoveUIController(Data.UIControllerBase controller)
    {
        if (controller != null && UIControllerManager._controllerMap.ContainsKey(controller.GetName()))
        {
            UIControllerManager._controllerMap.Remove(controller.GetName());
            return true;
        }
        return false;
    }

    public static void ClearUIController()
    {
        // The map is enumerated here, so Release must not add or remove controllers, or the loop
        // throws InvalidOperationException.
        foreach (KeyValuePair<string, Data.UIControllerBase> current in UIControllerManager._controllerMap)
        {
            current.Value.Release();
        }
        UIControllerManager._controllerMap.Clear();
    }
}
