using App.Avatars;

/// <summary>
/// Loads the items every character needs before the first one is dressed.
/// </summary>
public static class LL
{
    /// <summary>
    /// Starts fetching the default equipment of every role pattern; the worlds call it once a run.
    /// </summary>
    public static void a()
    {
        Game.StartCoroutine(EquipDefaults.SaveDefaultEquips());
    }
}
