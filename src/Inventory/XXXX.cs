using Chat;

namespace Inventory
{
    /// <summary>
    /// The chat log's system notices: a notice posted with c(string) is shown as a system line by the
    /// chat hub's listeners.
    /// </summary>
    public static class XXXX
    {
        /// <summary>
        /// Posts a system notice to the log.
        /// </summary>
        public static void c(string text)
        {
            ChatEventHub.Post(ChatMessage.CreateSystem(text));
        }
    }
}
