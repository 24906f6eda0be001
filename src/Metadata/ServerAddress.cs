namespace Metadata
{
    using System.IO;

    /// <summary>
    /// One zone of the server list: its host and port and the sub-servers' ports.
    /// </summary>
    [System.Serializable]
    public class ServerAddress : SerializableMetadata
    {
        public string hostName;
        public int port;
        public ServerListConfig.SubServerConfig[] subServers;

        protected override void _Load(BinaryReader reader)
        {
            hostName = reader.ReadString();
            port = reader.ReadInt32();
            subServers = ReadArray<ServerListConfig.SubServerConfig>(reader);
        }
    }
}
