using UnityEngine;

namespace ii
{
    /// <summary>
    /// Told when a picture fetched by its address has loaded (a line friend's picture).
    /// </summary>
    public delegate void FriendRefreshListener(string url, Texture2D texture);
}
