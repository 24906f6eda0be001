using Metadata;

namespace Chat
{
    /// <summary>
    /// The servers of the server list config: each zone's address and its sub-servers, found by the
    /// sub-server's id.
    /// </summary>
    public static class ServerList
    {
        public static ServerAddress[] GetAddresses()
        {
            return Config.Item<ServerListConfig>().zones;
        }

        /// <summary>
        /// The index of the zone that holds the sub-server, or -1.
        /// </summary>
        public static int GetServerIndex(int subServerId)
        {
            ServerAddress[] zones = GetAddresses();
            for (int i = 0; i < zones.Length; i++)
            {
                foreach (ServerListConfig.SubServerConfig subServer in zones[i].subServers)
                {
                    if (subServer.serverid == subServerId)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public static bool IsValidSubServer(int subServerId)
        {
            return GetServerIndex(subServerId) >= 0;
        }

        /// <summary>
        /// The first sub-server of the first zone.
        /// </summary>
        public static int GetDefaultSubServer()
        {
            return GetAddresses()[0].subServers[0].serverid;
        }
    }
}
