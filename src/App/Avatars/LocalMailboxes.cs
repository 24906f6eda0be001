using System.Collections.Generic;
using App.Avatars;
using LANRAREL;
using LANRAREL.Rpcdata;

namespace Chat
{
    /// <summary>
    /// The local player's mailboxes as the hall's world reads them (the mails themselves are kept by
    /// GameProxy), and the request for the players who asked to be friends.
    /// </summary>
    public class LocalMailboxes
    {
        /// <summary>
        /// A view of one of GameProxy's mailboxes.
        /// </summary>
        public class MailBox
        {
            public readonly List<Mail> Values;

            public MailBox(List<Mail> mails)
            {
                Values = mails;
            }
        }

        private static readonly LocalMailboxes instance = new LocalMailboxes();

        private readonly MailBox systemBox = new MailBox(GameProxy.Current.systemMails);

        private readonly MailBox userBox = new MailBox(GameProxy.Current.userMails);

        public static LocalMailboxes GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Asks for the players who asked to be the selected role's friends, with their info.
        /// </summary>
        public void RequestFriendApplications()
        {
            FriendManager.Listen();
            CommandSender.Send(new FriendApplyListGet { roleid = Data.Session.GetInstance().GetRoleId() });
        }

        /// <summary>
        /// The system mails.
        /// </summary>
        public MailBox GetSystemBox()
        {
            return systemBox;
        }

        /// <summary>
        /// The players' mails.
        /// </summary>
        public MailBox GetUserBox()
        {
            return userBox;
        }

        /// <summary>
        /// Whether the mail has been read.
        /// </summary>
        public static bool IsRead(Mail mail)
        {
            return mail.isread != 0;
        }
    }
}
