namespace Chat
{
    /// <summary>
    /// A player who follows the local player.
    /// </summary>
    public class FanInfo
    {
        public string Name;
    }
}
