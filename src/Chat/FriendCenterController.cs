namespace Chat
{
    using Data;

    /// <summary>
    /// The friend center screen's controller.
    /// </summary>
    public class FriendCenterController : UIControllerBase
    {
        private bool shown;

        public FriendCenterController(string name) : base(name)
        {
        }

        /// <summary>
        /// Opens the friend center when closed, closes it when open.
        /// </summary>
        public void c()
        {
            shown = !shown;
        }
    }
}
