using UnityEngine;

namespace ii
{
    /// <summary>
    /// Told when a role's photo has loaded: the server and the role it belongs to, the photo, and the
    /// flag its request was made with.
    /// </summary>
    public delegate void FanRefreshListener(int serverId, long roleId, Texture2D texture, bool other);
}
