namespace Chat
{
    using Data;

    /// <summary>
    /// The game helper screen's controller.
    /// </summary>
    public class GameHelperController : UIControllerBase
    {
        private bool shown;

        public GameHelperController(string name) : base(name)
        {
        }

        /// <summary>
        /// Shows or hides the game helper.
        /// </summary>
        public void a(bool show)
        {
            shown = show;
        }
    }
}
