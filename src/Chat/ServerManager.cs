using UnityEngine;

namespace Chat
{
    /// <summary>
    /// The server the game plays on: the sub-server chosen at login, the account saved by the login
    /// screen, and whether the game runs offline.
    /// </summary>
    public class ServerManager
    {
        private static ServerManager _instance = new ServerManager();

        private int _subServer = -1;
        private bool _offline;

        public static ServerManager GetInstance()
        {
            return _instance;
        }

        public void SetSubServer(int subServer)
        {
            _subServer = subServer;
        }

        public int GetCurrentServer()
        {
            return _subServer;
        }

        public void SetOfflineMode(bool offline)
        {
            _offline = offline;
        }

        /// <summary>
        /// The user name the login screen saved.
        /// </summary>
        public string GetUserName()
        {
            return PlayerPrefs.GetString("User Name", string.Empty);
        }

        /// <summary>
        /// The password the login screen saved, when it was asked to remember it.
        /// </summary>
        public string GetPassword()
        {
            return PlayerPrefs.GetString("Password", string.Empty);
        }
    }
}
