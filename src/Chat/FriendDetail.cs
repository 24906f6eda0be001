using Metadata;

namespace Chat
{
    /// <summary>
    /// The details of one player, shown on the personal info card; RoleId is the player's role id.
    /// </summary>
    public class FriendDetail
    {
        public long RoleId;
        public string Name;
        public Gender Gender;
    }
}
