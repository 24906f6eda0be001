namespace Chat
{
    /// <summary>
    /// Where a chat line was said or is to be said. The chat window picks WaitRoom or World to speak
    /// in; received lines carry the channel they came from. The value is written into voice links.
    /// </summary>
    public enum ChatChannel
    {
        World,
        WaitRoom,
        current,
        whisper,
        club,
        bighorn,
        smallhorn,
        luxuryhorn,
        system,
        broadcast
    }
}
