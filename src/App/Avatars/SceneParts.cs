using UnityEngine;

namespace Inventory
{
    /// <summary>
    /// Shows and hides the play room's scene parts.
    /// </summary>
    public static class SceneParts
    {
        /// <summary>
        /// Turns the part on or off with everything below it, so a part shown again shows whole.
        /// </summary>
        public static void SetActive(GameObject part, bool active)
        {
            ExtendedGameObject.SetActiveDeeply(part, active);
        }
    }
}
