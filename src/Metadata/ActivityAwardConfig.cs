/*
 * Reads one activity award entry: name, count, color and icon, in that order. _Load does not call
 * base._Load, so the record begins directly with name.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class ActivityAwardConfig : SerializableMetadata
    {
        public string name;
        public int count;
        public int color;
        public string icon;

        protected override void _Load(BinaryReader reader)
        {
            name = reader.ReadString();
            count = reader.ReadInt32();
            color = reader.ReadInt32();
            icon = reader.ReadString();
        }
    }
}
