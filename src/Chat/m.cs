namespace Inventory
{
    /// <summary>
    /// The chart session being played. A local one (the tutorial, whose chart loops) is played
    /// without the server: nothing is sent and the room's HUD stays hidden.
    /// </summary>
    public class m
    {
        private static readonly m instance = new m();

        /// <summary>
        /// Set when the play room loads a looping chart, and cleared when it loads one played once
        /// (PlayRoomWorld, not in the build yet).
        /// </summary>
        private bool local;

        public static m p()
        {
            return instance;
        }

        /// <summary>
        /// Whether the session is played locally.
        /// </summary>
        public bool d()
        {
            return local;
        }
    }
}
