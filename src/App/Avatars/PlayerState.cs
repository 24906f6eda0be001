namespace App.Avatars
{
    /// <summary>
    /// The local player's state in the world: the world type the player is in.
    /// </summary>
    public class PlayerState
    {
        private static PlayerState _instance = new PlayerState();

        private Metadata.WorldType _world = Metadata.WorldType.LoginWorld;

        public static PlayerState GetInstance()
        {
            return _instance;
        }

        public void Reset()
        {
            _world = Metadata.WorldType.LoginWorld;
        }
    }
}
