using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// The dance's music ended: sent by a dancer at its chart's end, after its last hits, with no scores;
    /// sent by the server to every member of the room once every dancer's music ended, with the dancers'
    /// scores, the highest first.
    /// </summary>
    public class MusicEnd : Command
    {
        public const int COMMAND_TYPE = 1066;
        public RpcDataVector<PlayerDanceScore> scores;
        public MusicEnd() : base(1066)
        {
            scores = new RpcDataVector<PlayerDanceScore>();
        }

        public override object Clone()
        {
            return new MusicEnd {
                scores = (RpcDataVector<PlayerDanceScore>)scores.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(scores);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(scores);

            return os;
        }
    }
}
