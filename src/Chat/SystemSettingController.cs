namespace Chat
{
    using Data;

    /// <summary>
    /// The system settings screen's controller.
    /// </summary>
    public class SystemSettingController : UIControllerBase
    {
        private bool shown;

        public SystemSettingController(string name) : base(name)
        {
        }

        /// <summary>
        /// Shows or hides the settings.
        /// </summary>
        public void dzp(bool show)
        {
            shown = show;
        }

        /// <summary>
        /// Whether the settings are shown.
        /// </summary>
        public bool j()
        {
            return shown;
        }
    }
}
