/*
 * Requests one song's score record in one dance mode as Command 3403, sending mp3id then
 * dance_mode as two ints.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the player's score record of a song in a dance mode.
    /// </summary>
    public class GetDanceScoreRecord : Command
    {
        public const int COMMAND_TYPE = 3403;
        public int mp3id;
        public int dance_mode;
        public GetDanceScoreRecord() : base(3403)
        {
            mp3id = 0;
            dance_mode = 0;
        }

        public override object Clone()
        {
            return new GetDanceScoreRecord {
                mp3id = (int)mp3id, dance_mode = (int)dance_mode
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            // Both are ints, so unmarshal must read them in this same order, or the song id and
            // the mode would swap with no error.
            os.marshal(mp3id);
            os.marshal(dance_mode);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            mp3id = os.unmarshal_int();
            dance_mode = os.unmarshal_int();

            return os;
        }
    }
}
