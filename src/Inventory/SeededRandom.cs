/// <summary>
/// A seeded random sequence. Every client that starts one from the same seed draws the same values
/// in the same order, so random choices made from a shared seed agree between players.
/// </summary>
public class SeededRandom
{
    private uint state;

    public SeededRandom(uint seed)
    {
        this.state = seed;
    }

    /// <summary>
    /// The next value of the sequence (a linear congruential step).
    /// </summary>
    public uint NextUInt()
    {
        this.state = this.state * 1664525u + 1013904223u;
        return this.state;
    }

    /// <summary>
    /// The next value as a fraction from 0 up to, not including, 1.
    /// </summary>
    public float NextFloat()
    {
        return (this.NextUInt() >> 8) / 16777216f;
    }
}
