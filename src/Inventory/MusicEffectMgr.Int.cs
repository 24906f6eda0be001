using UnityEngine;

namespace Inventory
{
  
    static class GameObjectLevelExtensions
    {



        /// <summary>
        /// Deactivation always applies. For activation: with no verdict the object is switched on,
        /// a false verdict switches it off, and a true verdict switches it on.
        /// </summary>
        public static void SetActiveWithLevel(this GameObject go, bool active)
        {
            if (!active)
            {
                go.SetActive(false);
                return;
            }

            bool visible = true;
            if (!GfxLevelManager.Instance.TryGetVisible(go, out visible))
            {
                go.SetActive(true);
                return;
            }


            if (!visible)
            {
                go.SetActive(false);
                return;
            }
            go.SetActive(true);
        }
        /// <summary>
        /// Same rules as SetActiveWithLevel. A verdict is passed down as the requested state for
        /// each child, so a hidden parent hides its whole subtree.
        /// </summary>
        public static void SetActiveDeeplyWithLevel(this GameObject go, bool active)
        {
            if (!active)
            {
                ExtendedGameObject.SetActiveDeeply(go, false);
                return;
            }

            bool visible = true;
            if (!GfxLevelManager.Instance.TryGetVisible(go, out visible))
            {
                ExtendedGameObject.SetActiveDeeply(go, true);
                return;
            }

  
            go.SetActive(visible);
            foreach (Transform x in go.transform)
            {
                SetActiveDeeplyWithLevel(x.gameObject, visible);
            }
        }


      
    }
}
