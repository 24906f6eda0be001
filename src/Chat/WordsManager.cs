using Metadata;

/// <summary>
/// The game's words by number, read from the system message table of the configs.
/// </summary>
public class WordsManager
{
    private static WordsManager _instance = new WordsManager();

    public static WordsManager GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// The text of that number, or an empty string when the configs have none.
    /// </summary>
    public string GetString(int id)
    {
        SystemMsgConfig.SystemMsgItem item = Config.GetSystemMsg(id);
        return item == null ? string.Empty : item.content;
    }
}
