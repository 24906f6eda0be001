/// <summary>
/// The dynamic notes' settings for the current song: the score a dynamic note adds.
/// </summary>
public class DynamicNoteSettings
{
    private static readonly DynamicNoteSettings instance = new DynamicNoteSettings();

    public int ScoreAddition;

    public static DynamicNoteSettings GetInstance()
    {
        return instance;
    }
}
