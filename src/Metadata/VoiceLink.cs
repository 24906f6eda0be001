/*
 * Reads one voice link record: two 32-bit lengths, minimum then maximum, then a length-prefixed
 * string. It has no base fields to read.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class VoiceLink : SerializableMetadata
    {
        public int min_length;
        public int max_length;
        public string voiceOnPause;

        protected override void _Load(BinaryReader reader)
        {
            min_length = reader.ReadInt32();
            max_length = reader.ReadInt32();
            voiceOnPause = reader.ReadString();
        }
    }
}
