using UnityEngine;

namespace Inventory
{
    /// <summary>
    /// Floats a short notice over the screen: a label that goes away after a few seconds.
    /// </summary>
    public static class FloatTextManager
    {
        private const float Duration = 3f;

        public static void ShowText(string text)
        {
            GameObject go = new GameObject("FloatText");
            go.AddComponent<UILabel>().text = text;
            Object.Destroy(go, Duration);
        }
    }
}
