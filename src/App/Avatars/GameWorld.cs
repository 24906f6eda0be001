namespace App.Avatars
{
    /// <summary>
    /// Base of the worlds the game moves between (login, role creation, rooms); the world entered last
    /// is the host.
    /// </summary>
    public abstract class GameWorld
    {
        private static GameWorld _host;

        protected GameWorld()
        {
            _host = this;
        }

        public static GameWorld GetWorldHost()
        {
            return _host;
        }

        public abstract Metadata.WorldType GetWorldType();
    }
}
