namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A role as shown in a room: its name and the items it wears, which a player's brief info holds.
    /// </summary>
    public class GRoleInfo : PlayerBriefInfo
    {
    }
}
