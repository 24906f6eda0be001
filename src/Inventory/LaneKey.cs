namespace App
{
    /// <summary>
    /// The key of a key lane in a chart, by the key code the chart stores; a member's name in lower case
    /// is the key's input name. a: the lane has no key.
    /// </summary>
    public enum LaneKey
    {
        a = 0,
        Tab = 9,
        Space = 32,
        D = 100,
        F = 102,
        J = 106,
        K = 107,
        L = 108,
        S = 115,
        Up = 273,
        Down = 274,
        Right = 275,
        Left = 276
    }
}
