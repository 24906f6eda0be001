using Metadata;

namespace Chat
{
    /// <summary>
    /// The details of one player, shown on the personal info card; flv is the player's role id.
    /// </summary>
    public class FriendDetail
    {
        public long flv;
        public string Name;
        public Gender Gender;
    }
}
