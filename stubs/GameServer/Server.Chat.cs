// Stand-in for the game server's chat and mail: each post is relayed as its received message, with
// the sender's name, gender and VIP level, to whom its channel names (the room's members, the named
// role and the sender, every connection for a horn); each role's mails are kept, sent whole on
// request and again, to the role's connections, when a mail arrives.
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>The huge speaker's kind of a small horn's line.</summary>
        public const int SmallHorn = 4;

        private void AddChatAnswers()
        {
            Answer<MessagePostRoom>(MessagePostRoom.PROTOCOL_TYPE, OnPostRoom);
            Answer<MessagePostChat>(MessagePostChat.PROTOCOL_TYPE, OnPostChat);
            Answer<MessagePostHugeSpeaker>(MessagePostHugeSpeaker.PROTOCOL_TYPE, OnPostHugeSpeaker);
            Answer<MessagePostSmallSpeaker>(MessagePostSmallSpeaker.PROTOCOL_TYPE, OnPostSmallSpeaker);
            Answer<MailListGet>(MailListGet.PROTOCOL_TYPE, OnMailListGet);
        }

        /// <summary>The line goes to the roles in the sender's room: a waiting room's members, or every role in
        /// the hall (no room).</summary>
        private void OnPostRoom(Session session, MessagePostRoom request)
        {
            Role from = session.Role;
            if (from == null)
            {
                return;
            }
            MessageRecvRoom line = new MessageRecvRoom();
            line.message = new ChannelChatMessage { from = from.Id, fromname = new Octets(from.Name), fromgender = (byte)from.Gender, content = request.content };
            SendToRoles(role => role.Room == from.Room, line);
        }

        /// <summary>A whisper reaches the named role and comes back to the sender; to an unknown name
        /// the sender is told so by a system line.</summary>
        private void OnPostChat(Session session, MessagePostChat request)
        {
            Role from = session.Role;
            Role named = State.FindRole(request.toname.getString());
            if (from == null)
            {
                return;
            }
            if (named == null)
            {
                MessageRecvSystem refusal = new MessageRecvSystem();
                refusal.message.content = new Octets("No player is named " + request.toname.getString() + ".");
                session.Send(refusal);
                return;
            }
            MessageRecvChat line = new MessageRecvChat();
            line.message = new PrivateChatMessage
            {
                from = from.Id, fromname = new Octets(from.Name), fromgender = (byte)from.Gender,
                to = named.Id, toname = new Octets(named.Name), togender = (byte)named.Gender, content = request.content
            };
            SendToRoles(role => role == from || role == named, line);
        }

        private void OnPostHugeSpeaker(Session session, MessagePostHugeSpeaker request)
        {
            Horn(session.Role, request.speaker_type, request.content);
        }

        private void OnPostSmallSpeaker(Session session, MessagePostSmallSpeaker request)
        {
            Horn(session.Role, SmallHorn, request.content);
        }

        /// <summary>A horn's line reaches every connection playing a role.</summary>
        private void Horn(Role from, int type, Octets content)
        {
            if (from == null)
            {
                return;
            }
            MessageRecvHugeSpeaker line = new MessageRecvHugeSpeaker();
            line.message = new HugeSpeakerChatMessage { from = from.Id, fromname = new Octets(from.Name), fromgender = (byte)from.Gender, content = content, type = type };
            SendToRoles(role => true, line);
        }

        private void OnMailListGet(Session session, MailListGet request)
        {
            session.Send(MailList(session.Role));
        }

        private static MailListGet_Re MailList(Role role)
        {
            MailListGet_Re list = new MailListGet_Re();
            if (role != null)
            {
                list.systemmails.AddRange(role.SystemMails);
                list.usermails.AddRange(role.UserMails);
            }
            return list;
        }

        /// <summary>Puts the mail in the role's system or players' mailbox and sends the role's
        /// connections its mails again, by which they learn of the new one.</summary>
        public void Deliver(Role role, Mail mail, bool system)
        {
            (system ? role.SystemMails : role.UserMails).Add(mail);
            SendTo(role, MailList(role));
        }
    }
}
