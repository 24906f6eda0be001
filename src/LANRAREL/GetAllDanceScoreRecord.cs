/*
 * Asks for every song's score records as Command 3401 with no payload. marshal and unmarshal
 * return the stream untouched, so the command type alone identifies the request.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the player's score records of every song.
    /// </summary>
    public class GetAllDanceScoreRecord : Command
    {
        public const int COMMAND_TYPE = 3401;
        public GetAllDanceScoreRecord() : base(3401)
        {
        }

        public override object Clone()
        {
            return new GetAllDanceScoreRecord();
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
