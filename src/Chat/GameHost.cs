using System;

namespace Chat
{
    /// <summary>
    /// The local player's own social state as the server tells it: lover changes, the lover's name,
    /// the former names, the rename and the photo upload. Controllers subscribe to its events.
    /// </summary>
    public class GameHost
    {
        private static GameHost instance;

        /// <summary>A lover of the player's team changed: the role and whether it was added.</summary>
        public event Action<long, bool> TeamLoverChanged;
        /// <summary>The player's own lover changed: the role and whether it was added.</summary>
        public event Action<long, bool> LoverChanged;
        /// <summary>The lover's name is known.</summary>
        public event Action cyc;
        /// <summary>The list of former names is known.</summary>
        public event Action cxr;
        /// <summary>A rename is to be paid.</summary>
        public event Action cxs;
        /// <summary>A former name was updated.</summary>
        public event Action cxt;
        /// <summary>Naming the lover succeeded: the server's text.</summary>
        public event Action<string> cxu;
        /// <summary>Whether the player has former names to show.</summary>
        public event Action<bool> cxv;
        /// <summary>The game information that an upload of the player's photo carries.</summary>
        public event Action<string> cxx;

        public static GameHost GetInstance()
        {
            if (instance == null)
            {
                instance = new GameHost();
            }
            return instance;
        }

        /// <summary>
        /// Starts the upload of a role's photo: the listeners of cxx get the game information that
        /// the upload carries (the server and the role).
        /// </summary>
        public void h(long roleId)
        {
            if (cxx != null)
            {
                cxx("server=" + Game.Instance.CurServerId + "&roleid=" + roleId);
            }
        }
    }
}
