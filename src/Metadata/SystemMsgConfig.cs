/*
 * Reads the system message list: a count, then for each message a 32-bit type and a
 * length-prefixed content string.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class SystemMsgConfig : Config
    {
        public SystemMsgItem[] items;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            items = ReadArray<SystemMsgItem>(reader);
        }

        [System.Serializable]
        public class SystemMsgItem : SerializableMetadata
        {
            public int type;
            public string content;

            protected override void _Load(BinaryReader reader)
            {
                // Item records call no base _Load, since the SerializableMetadata base reads
                // nothing.
                type = reader.ReadInt32();
                content = reader.ReadString();
            }
        }
    }
}
