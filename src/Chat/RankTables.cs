using System;

/// <summary>
/// The ranking tables: which table a ranking answer is for, and the events that tell the rank
/// screen a table (TableUpdated) or the friends' ranking (FriendRankUpdated) was updated.
/// </summary>
public static class RankTables
{
    /// <summary>
    /// The ranking tables; a is none (keep the table shown).
    /// </summary>
    public enum RankKind
    {
        a,
        b,
        c,
        d,
        e,
        f,
        g
    }

    public static event Action<RankTables.RankKind> TableUpdated;

    public static event Action<RankTables.RankKind> FriendRankUpdated;
}
