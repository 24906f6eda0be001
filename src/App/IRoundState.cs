namespace App
{
    /// <summary>
    /// The round states of the dance modes (ModeSessionState). It asks nothing of them.
    /// </summary>
    public interface IRoundState
    {
    }
}
