/*
 * Wraps one song id as command 2500. The constructor zeroes musicid and Clone copies it. marshal
 * and unmarshal move it through an OctetsStream as a single int and return the same stream, so
 * calls can be chained.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: add a song to the player's collection.
    /// </summary>
    public class MusicCollectionAdd : Command
    {
        /// <summary>
        /// The same number is also passed as a literal to the base constructor, and the two must
        /// stay equal.
        /// </summary>
        public const int COMMAND_TYPE = 2500;
        public int musicid;
        public MusicCollectionAdd() : base(2500)
        {
            musicid = 0;
        }

        public override object Clone()
        {
            return new MusicCollectionAdd {
                musicid = (int)musicid
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(musicid);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            musicid = os.unmarshal_int();

            return os;
        }
    }
}
