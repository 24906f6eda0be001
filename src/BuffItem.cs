using App.Avatars;
using LANRAREL.Rpcdata;

/// <summary>
/// A buff of the room shown on a reward card of the buff dialog: one of the item that gives it, with
/// the item's picture (the bundle items/&lt;id&gt;.unity3d).
/// </summary>
public class BuffItem : Reward
{
    /// <summary>
    /// The item template that gives the buff.
    /// </summary>
    public readonly int ItemId;

    public BuffItem(Buff buff)
    {
        ItemId = buff.itemid;
        count = 1;
        icon = new RenewRecord("items/" + ItemId + ".unity3d");
    }
}
