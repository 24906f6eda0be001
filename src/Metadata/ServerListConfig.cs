/*
 * Reads the server list config: after the base fields, a count-prefixed array of ServerAddress
 * records.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class ServerListConfig : Config
    {
        public ServerAddress[] zones;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            zones = ReadArray<ServerAddress>(reader);
        }

        [System.Serializable]
        public class SubServerConfig : SerializableMetadata
        {
            public int serverid;
            public int[] ports;

            protected override void _Load(BinaryReader reader)
            {
                // A sub-server record is a 32-bit id followed by a count-prefixed array of 32-bit
                // ports. For example, an id and two ports take 16 bytes: 4 for the id, 4 for the
                // count and 8 for the ports.
                serverid = reader.ReadInt32();
                ports = ReadInt32Array(reader);
            }
        }
    }
}
