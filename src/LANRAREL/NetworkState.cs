namespace LANRAREL
{
    /// <summary>
    /// Whether the game runs against the server (Onine) or without it.
    /// </summary>
    public enum NetworkState
    {
        Offline,
        Onine,
        Common
    }
}
