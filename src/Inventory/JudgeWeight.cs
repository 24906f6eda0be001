using System.IO;

/// <summary>
/// The weight of each judgement, out of 10: the accuracy is the mean weight over the judged notes,
/// and a bubble's result is sent to the server as its weight. A chart group's data also starts
/// with a weight field.
/// </summary>
public static class JudgeWeight
{
    public static int GetWeight(JudgeType type)
    {
        switch (type)
        {
            case JudgeType.Perfect:
                return 10;
            case JudgeType.Cool:
                return 8;
            case JudgeType.Bad:
                return 5;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Reads the weight field that leads a chart group's data.
    /// </summary>
    public static int ReadWeight(BinaryReader reader)
    {
        return reader.ReadInt32();
    }
}
