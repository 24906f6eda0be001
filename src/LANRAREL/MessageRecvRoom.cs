/*
 * Delivers one room line wrapped in a ChannelChatMessage, the same payload type as
 * MessageRecvFaction.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Notice: a line said in the current room's channel.
    /// </summary>
    public class MessageRecvRoom : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8901;
        public ChannelChatMessage message;
        public MessageRecvRoom() : base(8901)
        {
            message = new ChannelChatMessage();
        }

        public override object Clone()
        {
            return new MessageRecvRoom {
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
            // Reads into the existing message, so the field keeps its constructor instance.
            os.unmarshal(message);

            return os;
        }
    }
}
