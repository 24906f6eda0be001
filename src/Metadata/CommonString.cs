/*
 * Holds the common prompts for switching to offline, the waiting hall or login, for a weak network
 * and for quitting. Five strings follow the base config fields in declaration order.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class CommonString : Config
    {
        public string switch_to_offline;
        public string weak_network;
        public string switch_to_waithall;
        public string switch_to_login;
        public string quit_game;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            switch_to_offline = reader.ReadString();
            weak_network = reader.ReadString();
            switch_to_waithall = reader.ReadString();
            switch_to_login = reader.ReadString();
            quit_game = reader.ReadString();
        }
    }
}
