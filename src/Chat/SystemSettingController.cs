namespace Chat
{
    using App;
    using Data;
    using UnityEngine;

    /// <summary>
    /// The system settings screen's controller: the settings are the VolumeSettings, kept with the
    /// player's preferences.
    /// </summary>
    public class SystemSettingController : UIControllerBase
    {
        private UISystemSettingRoot root;

        public SystemSettingController(string name) : base(name)
        {
        }

        /// <summary>
        /// Shows or hides the settings.
        /// </summary>
        public void Show(bool show)
        {
            if (show)
            {
                UIComponentLoader.GetInstance().Load(typeof(UISystemSettingRoot), delegate(Component component) { root.Show(true); });
            }
            else if (root != null)
            {
                root.Show(false);
            }
        }

        /// <summary>
        /// Whether the settings are shown.
        /// </summary>
        public bool IsShown()
        {
            return root != null && root.Visible;
        }

        public void SetRoot(UISystemSettingRoot settingRoot)
        {
            root = settingRoot;
            hasView = root != null;
        }
    }
}
