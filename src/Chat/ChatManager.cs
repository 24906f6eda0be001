using System.Collections.Generic;

namespace Chat
{
    /// <summary>
    /// The chat messages of the session.
    /// </summary>
    public class ChatManager
    {
        private static ChatManager _instance = new ChatManager();

        private List<ChatMessage> _messages = new List<ChatMessage>();

        public static ChatManager GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// Drops the messages of the last account.
        /// </summary>
        public void Reset()
        {
            _messages.Clear();
        }
    }
}
