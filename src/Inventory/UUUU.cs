using System.Collections.Generic;
using Inventory;

/// <summary>
/// The buffs the local player brings into the song, by the tempo they act at.
/// </summary>
public class UUUU
{
    private static readonly UUUU instance = new UUUU();

    public SortedDictionary<Tempo, List<LANRAREL.Rpcdata.Buff>> cqt = new SortedDictionary<Tempo, List<LANRAREL.Rpcdata.Buff>>();

    public static UUUU b()
    {
        return instance;
    }

    /// <summary>
    /// How many buffs there are, all tempos together.
    /// </summary>
    public int a()
    {
        int count = 0;
        foreach (List<LANRAREL.Rpcdata.Buff> buffs in cqt.Values)
        {
            count += buffs.Count;
        }
        return count;
    }
}
