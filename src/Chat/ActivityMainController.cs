namespace Chat
{
    using Data;

    /// <summary>
    /// The activities screen's controller: the main menu and the navigation page open and close it.
    /// </summary>
    public class ActivityMainController : UIControllerBase
    {
        private bool shown;

        public ActivityMainController(string name) : base(name)
        {
        }

        /// <summary>
        /// Opens the screen when closed, closes it when open.
        /// </summary>
        public void c()
        {
            shown = !shown;
        }

        public bool IsShown()
        {
            return shown;
        }
    }
}
