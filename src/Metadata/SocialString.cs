/*
 * Reads two length-prefixed format strings, one for a friend logging in and one for logging out,
 * after the base config's fields.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class SocialString : Config
    {
        public string formatFriendLogin;
        public string formatFriendLogout;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            formatFriendLogin = reader.ReadString();
            formatFriendLogout = reader.ReadString();
        }
    }
}
