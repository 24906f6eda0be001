using System;
using System.Collections.Generic;
using LANRAREL.Rpcdata;

namespace Chat
{
    /// <summary>
    /// The local player's mailboxes: the system mails and the players' mails, and the events told
    /// when they load or change.
    /// </summary>
    public class GameProxy
    {
        public static readonly GameProxy Current = new GameProxy();

        public event Action onMailsLoaded;
        public event Action onMailsLoadedByRpc;
        public event Action onMailListChanged;
        public event Action<Mail> onDeleteMail;
        public event Action<Mail> onNewMail;
        public event Action<Mail> onDeleteMailByRpc;
        public event Action<Mail> onItemSentByMail;
        public event Action<Mail, int> onUpdateMail;

        public readonly List<Mail> systemMails = new List<Mail>();
        public readonly List<Mail> userMails = new List<Mail>();
    }
}
