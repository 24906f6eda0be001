namespace Inventory
{
    /// <summary>
    /// The dance room's places.
    /// </summary>
    public class DanceRoomPlaces
    {
        /// <summary>
        /// A stand in the dance room, keying the transforms the room's objects register.
        /// </summary>
        public enum Stand
        {
        }
    }
}
