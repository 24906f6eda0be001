using App.Avatars;

namespace Data
{
    /// <summary>
    /// The rooms the client knows of, kept in the shared room list.
    /// </summary>
    public static class RoomCache
    {
        /// <summary>
        /// Forgets the rooms of the last session.
        /// </summary>
        public static void Clear()
        {
            RoomList.Instance().Clear();
        }
    }
}
