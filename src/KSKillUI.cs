using UnityEngine;

namespace App
{
    /// <summary>
    /// The play room's key hint: a label showing the keys of the lanes. Alt+V hides it and shows it
    /// again.
    /// </summary>
    public class KSKillUI : MonoBehaviour
    {
        private static KSKillUI instance;

        private UILabel label;

        private string keysText;

        private bool shown = true;

        public static KSKillUI GetInstance()
        {
            return instance;
        }

        void Awake()
        {
            instance = this;
            label = GetComponent<UILabel>();
            keysText = label.text;
        }

        void OnDestroy()
        {
            instance = null;
        }

        /// <summary>
        /// Switches the label between the key text and nothing.
        /// </summary>
        public void ChangeKSText()
        {
            shown = !shown;
            label.text = shown ? keysText : string.Empty;
        }
    }
}
