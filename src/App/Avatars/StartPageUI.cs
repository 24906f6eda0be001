using UnityEngine;

namespace App.Avatars
{
    /// <summary>
    /// The start page: the login screen's elements, put back when the login world is entered again.
    /// </summary>
    public class StartPageUI
    {
        private static StartPageUI _instance = new StartPageUI();

        public static StartPageUI GetInstance()
        {
            return _instance;
        }

        public void PutBackStartPageUIElements(bool animate)
        {
            GameObject root = UIRootObjectMananger.GetRoot("MBRootLogin");
            if (root != null)
            {
                NGUITools.SetActive(root, true);
            }
        }
    }
}
