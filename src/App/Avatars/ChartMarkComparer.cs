using App.Avatars;

/// <summary>
/// Loads the items every character needs before the first one is dressed; as a comparer, orders
/// chart marks by position, then by length.
/// </summary>
public class ChartMarkComparer : System.Collections.Generic.IComparer<Inventory.ChartMark>
{
    /// <summary>
    /// Starts fetching the default equipment of every role pattern; the worlds call it once a run.
    /// </summary>
    public static void LoadDefaultEquips()
    {
        Game.StartCoroutine(EquipDefaults.SaveDefaultEquips());
    }

    public int Compare(Inventory.ChartMark x, Inventory.ChartMark y)
    {
        int result = x.GetPosition().CompareTo(y.GetPosition());
        if (result == 0)
        {
            result = x.GetLength().CompareTo(y.GetLength());
        }
        return result;
    }
}
