using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ii;

namespace Chat.ii
{
    /// <summary>
    /// Fetches the players' photos and hands each loaded one to the listeners. A role's photo is kept
    /// once loaded; a request with refresh set loads it again (after the player uploaded a new one).
    /// Photos are read from the photo folder of the player's data: photo/&lt;server&gt;_&lt;role&gt;.jpg.
    /// </summary>
    public static class MessageBus
    {
        private static readonly List<FriendRefreshListener> friendListeners = new List<FriendRefreshListener>();
        private static readonly List<FanRefreshListener> photoListeners = new List<FanRefreshListener>();
        private static readonly Dictionary<string, Texture2D> photos = new Dictionary<string, Texture2D>();

        public static void Register(FriendRefreshListener listener)
        {
            friendListeners.Add(listener);
        }

        public static void Unregister(FriendRefreshListener listener)
        {
            friendListeners.Remove(listener);
        }

        public static void Register(FanRefreshListener listener)
        {
            photoListeners.Add(listener);
        }

        public static void Unregister(FanRefreshListener listener)
        {
            photoListeners.Remove(listener);
        }

        /// <summary>
        /// Asks for a role's photo; the listeners get it once it has loaded, at once when it is kept.
        /// </summary>
        public static void RequestPhoto(int serverId, long roleId, bool other, bool refresh = false)
        {
            string key = serverId + "_" + roleId;
            Texture2D photo;
            if (!refresh && photos.TryGetValue(key, out photo))
            {
                NotifyPhoto(serverId, roleId, photo, other);
                return;
            }
            Game.StartCoroutine(LoadPhoto(serverId, roleId, key, other));
        }

        private static IEnumerator LoadPhoto(int serverId, long roleId, string key, bool other)
        {
            WWW www = new WWW(Game.MakeUrl("photo/" + key + ".jpg", false));
            yield return www;
            if (www.error != null)
            {
                Debug.Log("LoadPhoto " + key + ": " + www.error);
                yield break;
            }
            photos[key] = www.texture;
            NotifyPhoto(serverId, roleId, photos[key], other);
        }

        private static void NotifyPhoto(int serverId, long roleId, Texture2D photo, bool other)
        {
            foreach (FanRefreshListener listener in photoListeners.ToArray())
            {
                listener(serverId, roleId, photo, other);
            }
        }
    }
}
