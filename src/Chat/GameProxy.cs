using System;
using System.Collections.Generic;
using App;
using App.Avatars;
using LANRAREL;
using LANRAREL.IO;
using LANRAREL.Rpcdata;

namespace Chat
{
    /// <summary>
    /// The local player's mailboxes: the system mails and the players' mails, and the events told
    /// when they load or change. The mail list asked for on entry fills them; a list the server sends
    /// later brings new mail.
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

        private bool listAsked;

        /// <summary>
        /// Asks for the role's mails: the answer refills both mailboxes.
        /// </summary>
        public void AskForMails(long roleid)
        {
            listAsked = true;
            MessageDispatcher.AddProtocolHandler("GameProxy", MailListGet_Re.PROTOCOL_TYPE, MessageDispatcher.BaseLimit, OnMailList);
            CommandSender.Send(new MailListGet { roleid = roleid });
        }

        /// <summary>
        /// The answer to the request loads the mailboxes; a later list tells each mail past the ones
        /// held as new.
        /// </summary>
        private bool OnMailList(Protocol p)
        {
            MailListGet_Re list = (MailListGet_Re)p;
            List<Mail> arrived = new List<Mail>();
            Refill(systemMails, list.systemmails, arrived);
            Refill(userMails, list.usermails, arrived);
            if (listAsked)
            {
                listAsked = false;
                if (onMailsLoadedByRpc != null)
                {
                    onMailsLoadedByRpc();
                }
                return true;
            }
            if (onMailListChanged != null)
            {
                onMailListChanged();
            }
            foreach (Mail mail in arrived)
            {
                if (onNewMail != null)
                {
                    onNewMail(mail);
                }
            }
            return true;
        }

        private static void Refill(List<Mail> box, List<Mail> mails, List<Mail> arrived)
        {
            int held = box.Count;
            box.Clear();
            box.AddRange(mails);
            for (int i = held; i < mails.Count; i++)
            {
                arrived.Add(mails[i]);
            }
        }
    }
}
