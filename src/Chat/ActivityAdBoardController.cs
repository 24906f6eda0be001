namespace Chat
{
    using Data;

    /// <summary>
    /// The activities' advertisement board's controller: it is told when the activity list changed.
    /// </summary>
    public class ActivityAdBoardController : UIControllerBase
    {
        private bool needsRefresh;

        public ActivityAdBoardController(string name) : base(name)
        {
        }

        /// <summary>
        /// Marks the board to be drawn again from the activity list.
        /// </summary>
        public void SetNeedsRefresh(bool refresh)
        {
            needsRefresh = refresh;
        }
    }
}
