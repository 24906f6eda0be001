namespace Chat
{
    using App;
    using Data;
    using UnityEngine;

    /// <summary>
    /// The game helper screen's controller: the help screen (UIGameHelperRoot) and its dialog.
    /// </summary>
    public class GameHelperController : UIControllerBase
    {
        public GameHelperController(string name) : base(name)
        {
        }

        /// <summary>
        /// Shows or hides the game helper.
        /// </summary>
        public void Show(bool show)
        {
            if (show)
            {
                UIComponentLoader.GetInstance().Show(typeof(UIGameHelperRoot), delegate(Component root)
                {
                    root.gameObject.GetComponentsInChildren<UIGameHelperDlg>(true)[0].Show(true);
                });
            }
            else
            {
                NGUITools.SetActive(UIRootObjectMananger.GetRoot("UIGameHelperRoot"), false);
            }
        }
    }
}
