using System;
using System.Collections.Generic;

namespace Chat
{
    /// <summary>
    /// The local player's friends and fans, and the players' details asked for. Every change is told
    /// through the events; details go to the detail listeners (a/b) and line friends' details to the
    /// friend-line listeners.
    /// </summary>
    public static class FriendManager
    {
        public static event Action<FriendInfo> FriendAdded;
        public static event Action<FriendInfo> FriendModified;
        public static event Action<FriendInfo, FriendInfo.FriendListData> FriendRemoved;
        public static event Action<FanInfo> FanAdded;
        public static event Action<FanInfo> FanModified;
        public static event Action<FanInfo> FanRemoved;
        public static event Action<FriendInfo.FriendListData> FriendListAdded;
        public static event Action<long, bool> FriendLineStateChanged;

        private static readonly Dictionary<long, FriendInfo> friends = new Dictionary<long, FriendInfo>();
        private static readonly Dictionary<long, FriendDetail> details = new Dictionary<long, FriendDetail>();
        private static readonly Dictionary<long, FriendDetail> lineFriends = new Dictionary<long, FriendDetail>();
        private static readonly List<Action<FriendDetail>> detailListeners = new List<Action<FriendDetail>>();
        private static readonly List<Action<FriendDetail>> lineListeners = new List<Action<FriendDetail>>();

        public static FriendInfo GetFriend(long roleId)
        {
            FriendInfo friend;
            return friends.TryGetValue(roleId, out friend) ? friend : null;
        }

        /// <summary>
        /// The number of friends online now.
        /// </summary>
        public static int CountOnline()
        {
            int count = 0;
            foreach (FriendInfo friend in friends.Values)
            {
                if (friend.IsOnline)
                {
                    count++;
                }
            }
            return count;
        }

        public static void AddFriendLineListener(Action<FriendDetail> listener)
        {
            lineListeners.Add(listener);
        }

        public static void RemoveFriendLineListener(Action<FriendDetail> listener)
        {
            lineListeners.Remove(listener);
        }

        public static void a(Action<FriendDetail> listener)
        {
            detailListeners.Add(listener);
        }

        public static void b(Action<FriendDetail> listener)
        {
            detailListeners.Remove(listener);
        }

        /// <summary>
        /// Asks for a player's details: the detail listeners get them once known.
        /// </summary>
        public static void c(long roleId)
        {
            FriendDetail detail;
            if (!details.TryGetValue(roleId, out detail))
            {
                detail = new FriendDetail { flv = roleId };
                details[roleId] = detail;
            }
            foreach (Action<FriendDetail> listener in detailListeners.ToArray())
            {
                listener(detail);
            }
        }

        /// <summary>
        /// Whether the player has line friends (friends from the platform's own list).
        /// </summary>
        public static bool h()
        {
            return lineFriends.Count > 0;
        }
    }
}
