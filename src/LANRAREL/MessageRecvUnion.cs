using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Notice: a line of the union channel; the chat shows nothing of it, so its body is not read.
    /// </summary>
    public class MessageRecvUnion : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8913;
        public MessageRecvUnion() : base(8913)
        {
        }

        public override object Clone()
        {
            return new MessageRecvUnion();
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            return os;
        }
    }
}
