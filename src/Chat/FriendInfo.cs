using Metadata;

namespace Chat
{
    /// <summary>
    /// A friend of the local player: the role, the name shown, its gender and whether the friend is
    /// online now.
    /// </summary>
    public class FriendInfo
    {
        /// <summary>
        /// A list of the friend screen (friends, blacklist, applicants...) that a friend joins or
        /// leaves.
        /// </summary>
        public class FriendListData
        {
            public static readonly FriendListData Friends = new FriendListData();
            public static readonly FriendListData Black = new FriendListData();
        }

        public long RoleId;
        public string Name;
        public Gender Gender;
        public bool IsOnline;
    }
}
