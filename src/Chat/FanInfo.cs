using Metadata;

namespace Chat
{
    /// <summary>
    /// A player who follows the local player: one who asked to be its friend.
    /// </summary>
    public class FanInfo
    {
        public long RoleId;
        public string Name;
        public Gender Gender;
    }
}
