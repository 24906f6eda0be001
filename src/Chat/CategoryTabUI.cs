using App;
using UnityEngine;

namespace Chat
{
    /// <summary>
    /// A category tab of a list (the bag's, the shop's): its checkbox sprites come from the category,
    /// its checkmark shows while the tab is selected, and a click selects it.
    /// </summary>
    public abstract class CategoryTabUI : UIListItemBase
    {
        private UISprite _background;
        private UISprite _checkmark;

        void FindCtrls()
        {
            if (_background != null)
            {
                return;
            }
            _background = transform.Find("Background").GetComponent<UISprite>();
            _checkmark = transform.Find("Checkmark").GetComponent<UISprite>();
            UIEventListener.Get(gameObject).onClick = delegate(GameObject go) { Select(); };
        }

        protected override void OnBindProxy(IRefreshable proxy)
        {
            FindCtrls();
        }

        protected override void OnUpdateItem(RefreshableGroup group)
        {
            FindCtrls();
            string background;
            string checkmark;
            GetSprites(group, out background, out checkmark);
            _background.spriteName = background;
            _checkmark.spriteName = checkmark;
            NGUITools.SetActive(_checkmark.gameObject, Proxy.IsSelected());
        }

        /// <summary>
        /// The background and checkmark sprites of the tab's category.
        /// </summary>
        protected abstract void GetSprites(RefreshableGroup group, out string background, out string checkmark);

        /// <summary>
        /// Selects the tab in its list's controller.
        /// </summary>
        protected abstract void Select();
    }
}
