using LANRAREL.IO;

namespace App.Avatars
{
    /// <summary>
    /// Sends requests to the game server.
    /// </summary>
    public static class CommandSender
    {
        /// <summary>
        /// Sends a command or protocol over the connection (ActiveIO).
        /// </summary>
        public static void Send(Protocol msg)
        {
            ActiveIO.Send(msg);
        }
    }
}
