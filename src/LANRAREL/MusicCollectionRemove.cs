/*
 * Sends a list of song ids as command 2502, held in an IntVector. The constructor creates the
 * vector, and Clone duplicates it through the vector's own Clone.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: remove songs from the player's collection.
    /// </summary>
    public class MusicCollectionRemove : Command
    {
        public const int COMMAND_TYPE = 2502;
        public IntVector musicids;
        public MusicCollectionRemove() : base(2502)
        {
            musicids = new IntVector();
        }

        public override object Clone()
        {
            return new MusicCollectionRemove {
                musicids = (IntVector)musicids.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(musicids);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            // Reads into the existing vector instead of assigning a new one, so the instance made
            // by the constructor or by Clone is the one that gets filled.
            os.unmarshal(musicids);

            return os;
        }
    }
}
