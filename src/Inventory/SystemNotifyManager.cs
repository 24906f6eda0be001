using UnityEngine;

namespace Inventory
{
    /// <summary>
    /// Plays a system notice across the screen: a label that goes away once its animation ends.
    /// </summary>
    public static class SystemNotifyManager
    {
        private const float Duration = 5f;

        public static void SysNotifyTextAnimation(string text)
        {
            GameObject go = new GameObject("SysNotifyText");
            go.AddComponent<UILabel>().text = text;
            Object.Destroy(go, Duration);
        }
    }
}
