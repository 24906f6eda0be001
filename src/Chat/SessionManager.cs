using LANRAREL.IO;

/// <summary>
/// The session with the game server.
/// </summary>
public class SessionManager
{
    private static SessionManager instance = new SessionManager();

    public static SessionManager GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Ends the session: the connection is closed, so the login world connects anew.
    /// </summary>
    public void Close()
    {
        ActiveIO.Close();
    }
}
