using App.Avatars;
using Chat;
using LANRAREL;

namespace Data
{
    /// <summary>
    /// The requests for the selected role's social lists (friends, mails, blacklist), sent on
    /// entering the hall's world, and the count of its friends online that the world announces.
    /// </summary>
    public class SocialListRequests
    {
        /// <summary>
        /// Asks for the role's friends, with the social view's controller told of them and of new fans.
        /// </summary>
        public static void RequestFriends()
        {
            UIControllerProvider.GetSocialController();
            FriendManager.Listen();
            CommandSender.Send(new FriendListGet { roleid = Session.GetInstance().GetRoleId() });
        }

        /// <summary>
        /// Asks for the role's mails, with the mail window's controller told of them and of new mail.
        /// </summary>
        public static void RequestMails()
        {
            UIControllerProvider.GetMailController();
            GameProxy.Current.AskForMails(Session.GetInstance().GetRoleId());
        }

        /// <summary>
        /// Asks for the role's blacklist.
        /// </summary>
        public static void RequestBlacklist()
        {
            FriendManager.Listen();
            CommandSender.Send(new BlackListGet { roleid = Session.GetInstance().GetRoleId() });
        }

        /// <summary>
        /// The number of the role's friends online now.
        /// </summary>
        public static int CountFriendsOnline()
        {
            return FriendManager.CountOnline();
        }
    }
}
