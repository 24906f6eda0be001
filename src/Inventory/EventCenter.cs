using System;

/// <summary>
/// The game's event hub: one instance that hands each raised event to its listeners.
/// </summary>
public class EventCenter
{
    public enum EventType
    {
        b,
        c,
    }

    private static EventCenter _instance = new EventCenter();

    /// <summary>
    /// Called with every raised event.
    /// </summary>
    public event Action<EventType> Raised;

    public static EventCenter GetInstance()
    {
        return _instance;
    }

    public void Raise(EventType type)
    {
        Action<EventType> handler = Raised;
        if (handler != null)
        {
            handler(type);
        }
    }
}
