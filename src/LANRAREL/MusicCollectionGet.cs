/*
 * Empty command 2504 with no fields: marshal and unmarshal hand the stream back untouched.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the songs in the player's collection.
    /// </summary>
    public class MusicCollectionGet : Command
    {
        public const int COMMAND_TYPE = 2504;
        public MusicCollectionGet() : base(2504)
        {
        }

        /// <summary>
        /// With no state, a fresh instance is a complete copy.
        /// </summary>
        public override object Clone()
        {
            return new MusicCollectionGet();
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
