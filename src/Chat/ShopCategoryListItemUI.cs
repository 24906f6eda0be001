using App;
using UnityEngine;

namespace Chat
{
    /// <summary>
    /// A tab of the shop: its checkbox sprites come from the category, its checkmark shows while
    /// the tab is selected, and a click selects it.
    /// </summary>
    public class ShopCategoryListItemUI : UIListItemBase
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
            UIEventListener.Get(gameObject).onClick = OnClickRow;
        }

        protected override void OnBindProxy(IRefreshable proxy)
        {
            FindCtrls();
        }

        protected override void OnUpdateItem(RefreshableGroup group)
        {
            FindCtrls();
            ShopController.ShopCategory category = (group as ItemSlotContext).ItemSlot;
            _background.spriteName = category.BackgroundSprite;
            _checkmark.spriteName = category.CheckmarkSprite;
            NGUITools.SetActive(_checkmark.gameObject, Proxy.h());
        }

        void OnClickRow(GameObject go)
        {
            (Proxy.GetListView().Controller as ShopController).SelectCategory(Proxy);
        }
    }
}
