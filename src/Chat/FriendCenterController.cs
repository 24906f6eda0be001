namespace Chat
{
    using Data;

    /// <summary>
    /// The friend center's controller: the player starts and stops meeting other players; while a
    /// meeting is on, the navigation page's meet button shows it (FriendCenterConfig's words) and
    /// stops it when clicked.
    /// </summary>
    public class FriendCenterController : UIControllerBase
    {
        private bool meeting;

        public FriendCenterController(string name) : base(name)
        {
        }

        /// <summary>
        /// Starts meeting when none is on, stops it when one is.
        /// </summary>
        public void ToggleMeeting()
        {
            meeting = !meeting;
            UIControllerProvider.GetNavigationPageController().UpdateMeetButton(meeting, true);
        }
    }
}
