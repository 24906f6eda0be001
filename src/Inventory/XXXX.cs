using System;
using Chat;

namespace Inventory
{
    /// <summary>
    /// The chat log's listeners: messages added, the dialog to refresh, the voice upload state.
    /// A system notice posted with c(string) is kept in the log and refreshes the dialog.
    /// </summary>
    public static class XXXX
    {
        private static Action<ChatMessage> messageAdded;

        private static Action dialogChanged;

        private static Action uploadChanged;

        private static System.Collections.Generic.List<string> notices = new System.Collections.Generic.List<string>();

        public static void a(Action<ChatMessage> listener)
        {
            messageAdded += listener;
        }

        public static void b(Action<ChatMessage> listener)
        {
            messageAdded -= listener;
        }

        public static void a(Action listener)
        {
            dialogChanged += listener;
        }

        public static void b(Action listener)
        {
            dialogChanged -= listener;
        }

        public static void c(Action listener)
        {
            uploadChanged += listener;
        }

        public static void d(Action listener)
        {
            uploadChanged -= listener;
        }

        /// <summary>
        /// Posts a system notice to the log.
        /// </summary>
        public static void c(string text)
        {
            notices.Add(text);
            if (dialogChanged != null)
            {
                dialogChanged();
            }
        }
    }
}
