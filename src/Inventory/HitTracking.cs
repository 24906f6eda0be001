/// <summary>
/// Whether the hits are tracked for the server: only a session played with the server has its hits
/// sent; a local one (the tutorial) sends nothing.
/// </summary>
public static class HitTracking
{
    public static bool IsEnabled()
    {
        return !Inventory.ChartSession.GetInstance().IsLocal();
    }
}
