/// <summary>
/// The chart's time grid: positions count clock ticks, 96 to a beat, so that a 384-tick segment
/// (HitTracker.GetSegmentIndex) is a bar of four beats.
/// </summary>
public static class ChartGrid
{
    /// <summary>
    /// Ticks in one beat. A long note's head may still be caught this long after its position (plus
    /// the processor's right limit), before its hold time is added.
    /// </summary>
    public static int TicksPerBeat()
    {
        return App.GameClock.TicksPerBeat;
    }
}
