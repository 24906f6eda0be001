namespace Chat
{
    using App;
    using Data;
    using Inventory;
    using UnityEngine;

    /// <summary>
    /// The activities screen's controller: the main menu and the navigation page open and close it.
    /// </summary>
    public class ActivityMainController : UIControllerBase
    {
        private UIActivityMainDlg dialog;

        public ActivityMainController(string name) : base(name)
        {
        }

        /// <summary>
        /// Opens the screen when closed, closes it when open; an opened screen asks for the list again.
        /// </summary>
        public void Toggle()
        {
            if (IsShown())
            {
                dialog.Show(false);
                return;
            }
            ActivityManager.GetInstance().RequestActivityList();
            UIComponentLoader.GetInstance().Show(typeof(UIActivityMainDlg), delegate(Component obj)
            {
                dialog = obj as UIActivityMainDlg;
                dialog.Refresh();
            });
        }

        public bool IsShown()
        {
            return dialog != null && dialog.IsShow();
        }
    }
}
