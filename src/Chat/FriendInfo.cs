namespace Chat
{
    /// <summary>
    /// A friend of the local player: the name shown and whether the friend is online now.
    /// </summary>
    public class FriendInfo
    {
        /// <summary>
        /// A list of the friend screen (friends, blacklist, applicants...) that a friend joins or
        /// leaves.
        /// </summary>
        public class FriendListData
        {
        }

        public string Name;
        public bool IsOnline;
    }
}
