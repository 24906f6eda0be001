using System;
using Metadata;

namespace Inventory
{
    /// <summary>
    /// The account's club data: the club texts, whether the club data must be fetched again, and who
    /// listens for a change of club.
    /// </summary>
    public class ConfigRoot
    {
        private static ConfigRoot _instance = new ConfigRoot();

        private bool _clubDirty;
        private Action<long> _clubChanged;

        public static ConfigRoot GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// Starts the data over for a new login: the club data is fetched again and no one listens yet.
        /// </summary>
        public void GenerateData()
        {
            _clubDirty = true;
            _clubChanged = null;
        }

        public ClubString GetClubStrings()
        {
            return Config.Item<ClubString>();
        }

        public void MarkClubDirty(bool dirty)
        {
            _clubDirty = dirty;
        }

        /// <summary>
        /// Adds a listener for a change of the player's club; it gets the new club's id.
        /// </summary>
        public void AddClubChangedListener(Action<long> onClubChanged)
        {
            _clubChanged += onClubChanged;
        }

        /// <summary>
        /// Lets the club data go, as the other caches are let go on entering a dance: it is fetched
        /// again when next needed.
        /// </summary>
        public void ReleaseClubData()
        {
            _clubDirty = true;
        }
    }
}
