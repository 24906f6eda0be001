using System;
using System.Collections.Generic;
using App;
using App.Avatars;
using LANRAREL;
using LANRAREL.Rpcdata;
using Metadata;

namespace Chat
{
    /// <summary>
    /// The local player's friends, fans and blacklist, from the server's list answers, and the players'
    /// details asked for. Every change is told through the events; details go to the detail listeners
    /// (AddDetailListener/RemoveDetailListener) and line friends' details to the friend-line listeners.
    /// </summary>
    public static class FriendManager
    {
        private const string Tag = "FriendManager";

        public static event Action<FriendInfo> FriendAdded;
        public static event Action<FriendInfo> FriendModified;
        public static event Action<FriendInfo, FriendInfo.FriendListData> FriendRemoved;
        public static event Action<FanInfo> FanAdded;
        public static event Action<FanInfo> FanModified;
        public static event Action<FanInfo> FanRemoved;
        public static event Action<FriendInfo.FriendListData> FriendListAdded;
        public static event Action<long, bool> FriendLineStateChanged;

        private static readonly Dictionary<long, FriendInfo> friends = new Dictionary<long, FriendInfo>();
        private static readonly Dictionary<long, FriendInfo> blacklist = new Dictionary<long, FriendInfo>();
        private static readonly Dictionary<long, FanInfo> fans = new Dictionary<long, FanInfo>();
        private static readonly Dictionary<long, FriendDetail> details = new Dictionary<long, FriendDetail>();
        private static readonly Dictionary<long, FriendDetail> lineFriends = new Dictionary<long, FriendDetail>();
        private static readonly List<Action<FriendDetail>> detailListeners = new List<Action<FriendDetail>>();
        private static readonly List<Action<FriendDetail>> lineListeners = new List<Action<FriendDetail>>();

        public static IEnumerable<FriendInfo> Friends
        {
            get { return friends.Values; }
        }

        public static IEnumerable<FanInfo> Fans
        {
            get { return fans.Values; }
        }

        /// <summary>
        /// Hears the list answers, the friends' logins and logouts and the players' details; a
        /// registration under the same tag replaces the earlier one, so the requests call it first.
        /// </summary>
        public static void Listen()
        {
            MessageDispatcher.AddProtocolHandler(Tag, FriendListGet_Re.PROTOCOL_TYPE, MessageDispatcher.BaseLimit, OnFriendList);
            MessageDispatcher.AddProtocolHandler(Tag, BlackListGet_Re.PROTOCOL_TYPE, MessageDispatcher.BaseLimit, OnBlackList);
            MessageDispatcher.AddProtocolHandler(Tag, FriendApplyListGet_Re.PROTOCOL_TYPE, MessageDispatcher.BaseLimit, OnFanList);
            MessageDispatcher.AddProtocolHandler(Tag, FriendOnlineNotify.PROTOCOL_TYPE, MessageDispatcher.BaseLimit, OnFriendOnline);
            MessageDispatcher.AddCommandHandler(Tag, GetPlayerShowInfo_Re.COMMAND_TYPE, MessageDispatcher.BaseLimit, OnShowInfo);
        }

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

        /// <summary>
        /// The friends (or the blacklist) as the server told them: those gone are removed, those known
        /// modified, the others added.
        /// </summary>
        private static void SetList(Dictionary<long, FriendInfo> list, FriendInfo.FriendListData way, List<FriendBriefInfo> roles)
        {
            Dictionary<long, FriendInfo> told = new Dictionary<long, FriendInfo>();
            foreach (FriendBriefInfo role in roles)
            {
                told[role.roleid] = new FriendInfo { RoleId = role.roleid, Name = role.name.getString(), Gender = (Gender)role.gender, IsOnline = role.online != 0 };
            }
            bool friendList = way == FriendInfo.FriendListData.Friends;
            Reconcile(list, told, old => { if (FriendRemoved != null) FriendRemoved(old, way); }, friendList ? FriendAdded : null, friendList ? FriendModified : null);
            if (FriendListAdded != null)
            {
                FriendListAdded(way);
            }
        }

        private static bool OnFriendList(LANRAREL.IO.Protocol p)
        {
            SetList(friends, FriendInfo.FriendListData.Friends, ((FriendListGet_Re)p).friends);
            return false;
        }

        private static bool OnBlackList(LANRAREL.IO.Protocol p)
        {
            SetList(blacklist, FriendInfo.FriendListData.Black, ((BlackListGet_Re)p).roles);
            return false;
        }

        /// <summary>
        /// The fans as the server told them: a new one is told as added, one gone as removed.
        /// </summary>
        private static bool OnFanList(LANRAREL.IO.Protocol p)
        {
            Dictionary<long, FanInfo> told = new Dictionary<long, FanInfo>();
            foreach (FriendBriefInfo role in ((FriendApplyListGet_Re)p).applicants)
            {
                told[role.roleid] = new FanInfo { RoleId = role.roleid, Name = role.name.getString(), Gender = (Gender)role.gender };
            }
            Reconcile(fans, told, FanRemoved, FanAdded, FanModified);
            return false;
        }

        /// <summary>
        /// Makes the list what the server told: each one gone is removed and told as removed, each one told is kept
        /// and told as modified if it was known, else as added (a null teller is not told).
        /// </summary>
        private static void Reconcile<T>(Dictionary<long, T> list, Dictionary<long, T> told, Action<T> removed, Action<T> added, Action<T> modified)
        {
            foreach (KeyValuePair<long, T> old in new List<KeyValuePair<long, T>>(list))
            {
                if (!told.ContainsKey(old.Key))
                {
                    list.Remove(old.Key);
                    if (removed != null)
                    {
                        removed(old.Value);
                    }
                }
            }
            foreach (KeyValuePair<long, T> entry in told)
            {
                Action<T> tell = list.ContainsKey(entry.Key) ? modified : added;
                list[entry.Key] = entry.Value;
                if (tell != null)
                {
                    tell(entry.Value);
                }
            }
        }

        private static bool OnFriendOnline(LANRAREL.IO.Protocol p)
        {
            FriendOnlineNotify notice = (FriendOnlineNotify)p;
            FriendInfo friend = GetFriend(notice.roleid);
            if (friend != null)
            {
                friend.IsOnline = notice.online != 0;
            }
            if (FriendLineStateChanged != null)
            {
                FriendLineStateChanged(notice.roleid, notice.online != 0);
            }
            return false;
        }

        private static bool OnShowInfo(Command c)
        {
            GetPlayerShowInfo_Re answer = (GetPlayerShowInfo_Re)c;
            if (answer.retcode != 0)
            {
                return false;
            }
            FriendDetail detail;
            if (!details.TryGetValue(answer.roleid, out detail))
            {
                detail = new FriendDetail { RoleId = answer.roleid };
                details[answer.roleid] = detail;
            }
            detail.Name = answer.name.getString();
            detail.Gender = (Gender)answer.gender;
            foreach (Action<FriendDetail> listener in detailListeners.ToArray())
            {
                listener(detail);
            }
            return false;
        }

        public static void AddFriendLineListener(Action<FriendDetail> listener)
        {
            lineListeners.Add(listener);
        }

        public static void RemoveFriendLineListener(Action<FriendDetail> listener)
        {
            lineListeners.Remove(listener);
        }

        public static void AddDetailListener(Action<FriendDetail> listener)
        {
            detailListeners.Add(listener);
        }

        public static void RemoveDetailListener(Action<FriendDetail> listener)
        {
            detailListeners.Remove(listener);
        }

        /// <summary>
        /// Asks the server for a player's details: the detail listeners get them once the answer
        /// comes.
        /// </summary>
        public static void RequestDetail(long roleId)
        {
            Listen();
            CommandSender.Send(new GetPlayerShowInfo { roleid = roleId });
        }

        /// <summary>
        /// Whether the player has line friends (friends from the platform's own list).
        /// </summary>
        public static bool HasLineFriends()
        {
            return lineFriends.Count > 0;
        }
    }
}
