/*
 * Asks for a song's leading dancers in one dance mode; the wire form is roleid, mp3id and
 * dance_mode in that order, a long and two ints.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the best dancers of the server on a song in a dance mode.
    /// </summary>
    public class GetServerMusicTopDancers : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8950;
        public long roleid;
        public int mp3id;
        public int dance_mode;
        public GetServerMusicTopDancers() : base(8950)
        {
            roleid = 0;
            mp3id = 0;
            dance_mode = 0;
        }

        /// <summary>
        /// All three fields are value types, so the copy shares nothing with the source.
        /// </summary>
        public override object Clone()
        {
            return new GetServerMusicTopDancers {
                roleid = (long)roleid, mp3id = (int)mp3id, dance_mode = (int)dance_mode
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(mp3id);
            os.marshal(dance_mode);

            return os;
        }

        /// <summary>
        /// mp3id and dance_mode are both ints, so swapping their reads would raise no error and
        /// would simply exchange the song and the mode.
        /// </summary>
        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            mp3id = os.unmarshal_int();
            dance_mode = os.unmarshal_int();

            return os;
        }
    }
}
