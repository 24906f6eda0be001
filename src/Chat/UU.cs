using System;

/// <summary>
/// The ranking tables: which table a ranking answer is for, and the events that tell the rank
/// screen a table (fcs) or the friends' ranking (fcq) was updated.
/// </summary>
public static class UU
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

    public static event Action<UU.RankKind> fcs;

    public static event Action<UU.RankKind> fcq;
}
