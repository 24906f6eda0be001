using System.Collections.Generic;
using Inventory;

/// <summary>
/// The buffs the local player brings into the song, by the tempo they act at.
/// </summary>
public class SessionBuffs
{
    private static readonly SessionBuffs instance = new SessionBuffs();

    public SortedDictionary<Tempo, List<LANRAREL.Rpcdata.Buff>> BuffsByTempo = new SortedDictionary<Tempo, List<LANRAREL.Rpcdata.Buff>>();

    public static SessionBuffs GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// How many buffs there are, all tempos together.
    /// </summary>
    public int GetBuffCount()
    {
        int count = 0;
        foreach (List<LANRAREL.Rpcdata.Buff> buffs in BuffsByTempo.Values)
        {
            count += buffs.Count;
        }
        return count;
    }
}
