namespace Chat
{
    using Data;

    /// <summary>
    /// The couple screen's controller: it opens on a role's couple page.
    /// </summary>
    public class CoupleController : UIControllerBase
    {
        private bool shown;

        private long roleId;

        private bool editing;

        public CoupleController(string name) : base(name)
        {
        }

        /// <summary>
        /// Opens the couple page of the role; editing lets the page be changed.
        /// </summary>
        public void Open(long role, bool edit)
        {
            roleId = role;
            editing = edit;
            shown = true;
        }
    }
}
