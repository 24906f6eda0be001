using System.Collections.Generic;

/// <summary>
/// The player guide's highlights ("glitter"). A key glitters from the moment something new is
/// unlocked under it until the guide stops it or the player does what it points at; screens
/// report what the player did through Dispatch, by event name.
/// </summary>
public class GlitterManager
{
    /// <summary>
    /// Set while a login is forced from outside the login screen; cleared once the login starts.
    /// </summary>
    public static bool isForceLogin;

    private static GlitterManager instance;

    private HashSet<string> glittering = new HashSet<string>();

    private HashSet<string> dispatched = new HashSet<string>();

    public static GlitterManager GetInstance()
    {
        if (instance == null)
        {
            instance = new GlitterManager();
        }
        return instance;
    }

    /// <summary>
    /// The player did what the event names: it is remembered, and its glitter stops.
    /// </summary>
    public void Dispatch(string eventName)
    {
        dispatched.Add(eventName);
        StopGlitter(eventName);
    }

    public void StopGlitter(string key)
    {
        glittering.Remove(key);
    }

    /// <summary>
    /// A synthetic formula was unlocked: its key glitters until the player opens it.
    /// </summary>
    public void OnUnLockFormula(string key)
    {
        if (!dispatched.Contains(key))
        {
            glittering.Add(key);
        }
    }

    /// <summary>
    /// Forgets the highlights and events of the previous account.
    /// </summary>
    public void Reset()
    {
        glittering.Clear();
        dispatched.Clear();
    }

    /// <summary>
    /// The guide config of the task guides, null while the configs hold none.
    /// </summary>
    public Metadata.PlayerGuideConfig GetPlayerGuideConfig()
    {
        return Metadata.Config.Item<Metadata.PlayerGuideConfig>();
    }
}
