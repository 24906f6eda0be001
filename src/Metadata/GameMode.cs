namespace Metadata
{
    /// <summary>
    /// Sent to the server as an int (room operation 6), so members must not be reordered.
    /// </summary>
    public enum GameMode
    {
        StarNormal,
        VOSNormal4Key,
        StarLovers,
        StarTeam,
        StarBubble,
        StarBubbleLovers,
        StarBubbleTeam,
        StarTouch,
        StarTouchLovers,
        StarNormalRandom,
        StarNormalRandomLover,
        StarQuestion,
        StarTouchQuestion,
        StarNormalRandomQuestion
    }
}
