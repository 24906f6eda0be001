/*
 * Holds the club hint and notice texts. After the base config, _Load reads seven strings in
 * declaration order. inviteNotifyMsg and inviteNotifyMsgNoInviter are separate entries, and
 * reordering the fields here without changing the data would swap texts.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class ClubString : Config
    {
        public string agreeApplyHint;
        public string joinSuccessHint2;
        public string inviteNotifyMsg;
        public string inviteNotifyMsgNoInviter;
        public string recommendNotifyMsg;
        public string newApplyHint;
        public string recruitHornLinkMsg;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            agreeApplyHint = reader.ReadString();
            joinSuccessHint2 = reader.ReadString();
            inviteNotifyMsg = reader.ReadString();
            inviteNotifyMsgNoInviter = reader.ReadString();
            recommendNotifyMsg = reader.ReadString();
            newApplyHint = reader.ReadString();
            recruitHornLinkMsg = reader.ReadString();
        }
    }
}
