using LANRAREL.IO;

namespace App.Avatars
{
    /// <summary>
    /// The game's connection to its server, as the worlds see it.
    /// </summary>
    public class CommunicationManager
    {
        private static CommunicationManager _instance = new CommunicationManager();

        public static CommunicationManager GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// Drops the connection of the last session, so that the next login connects to the address
        /// chosen then.
        /// </summary>
        public void ReconnectDefaultAddress()
        {
            ActiveIO.Close();
        }
    }
}
