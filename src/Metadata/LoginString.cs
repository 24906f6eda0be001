/*
 * Holds the login screen texts for waiting on the game or the platform, for no network and for a
 * missing user name, read as four strings after the base config.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class LoginString : Config
    {
        public string gameWaitingLogin;
        public string noNetworkHint;
        public string noUsernameHint;
        public string platformWaitingLogin;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            gameWaitingLogin = reader.ReadString();
            noNetworkHint = reader.ReadString();
            noUsernameHint = reader.ReadString();
            platformWaitingLogin = reader.ReadString();
        }
    }
}
