/*
 * Delivers one club channel line wrapped in a ChannelChatMessage, the same payload type as
 * MessageRecvRoom.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Notice: a line said in the player's club channel.
    /// </summary>
    public class MessageRecvFaction : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8905;
        public ChannelChatMessage message;
        public MessageRecvFaction() : base(8905)
        {
            message = new ChannelChatMessage();
        }

        public override object Clone()
        {
            return new MessageRecvFaction {
                message = (ChannelChatMessage)message.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(message);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            // Reads into the existing message object, so the field stays the instance made in the
            // constructor.
            os.unmarshal(message);

            return os;
        }
    }
}
