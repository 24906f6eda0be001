namespace Chat
{
    using Data;

    /// <summary>
    /// The club screen's controller: the club's main page or its list of applications.
    /// </summary>
    public class ClubMainController : UIControllerBase
    {
        private bool shown;

        private bool applyListShown;

        public ClubMainController(string name) : base(name)
        {
        }


        public void Show(bool show)
        {
            shown = show;
            applyListShown = false;
        }

        /// <summary>
        /// Opens or closes the club screen on its list of applications.
        /// </summary>
        public void ShowApplyList(bool show)
        {
            shown = show;
            applyListShown = show;
        }
    }
}
