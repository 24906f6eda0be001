/*
 * Holds task ids, read as an int array after the base config fields.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class AutoPasswordRoomCondition : Config
    {
        public int[] tasks_accepted;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            tasks_accepted = ReadInt32Array(reader);
        }
    }
}
