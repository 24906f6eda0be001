using Chat;

namespace Inventory
{
    /// <summary>
    /// The chat log's system notices: a notice posted with Post(string) is shown as a system line by the
    /// chat hub's listeners.
    /// </summary>
    public static class SystemNotices
    {
        /// <summary>
        /// Posts a system notice to the log.
        /// </summary>
        public static void Post(string text)
        {
            ChatEventHub.Post(ChatMessage.CreateSystem(text));
        }
    }
}
