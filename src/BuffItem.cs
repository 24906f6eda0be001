using LANRAREL.Rpcdata;

/// <summary>
/// A buff of the room shown on a reward card of the buff dialog. The card takes a Data.Reward; while
/// Reward is still an enum this class cannot derive from it (to do once Reward is a class).
/// </summary>
public class BuffItem
{
    /// <summary>
    /// The item template that gives the buff.
    /// </summary>
    public readonly int ItemId;

    public BuffItem(Buff buff)
    {
        ItemId = buff.itemid;
    }
}
