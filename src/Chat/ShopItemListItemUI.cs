using App;
using Metadata;
using UnityEngine;

namespace Chat
{
    /// <summary>
    /// A row of the shop's item list: the item's name, its debit price and currency, and a
    /// checkmark while it is in the cart; a click puts it in the cart (and on the try-on actor) or
    /// takes it out.
    /// </summary>
    public class ShopItemListItemUI : UIListItemBase
    {
        private UILabel _name;
        private UILabel _price;
        private UILabel _currency;
        private GameObject _checkmark;

        void FindCtrls()
        {
            if (_name != null)
            {
                return;
            }
            _name = transform.Find("Label_name").GetComponent<UILabel>();
            _price = transform.Find("Label_price").GetComponent<UILabel>();
            _currency = transform.Find("Label_currency").GetComponent<UILabel>();
            _checkmark = transform.Find("Checkmark").gameObject;
            UIEventListener.Get(gameObject).onClick = OnClickRow;
        }

        protected override void OnBindProxy(IRefreshable proxy)
        {
            FindCtrls();
        }

        protected override void OnUpdateItem(RefreshableGroup group)
        {
            FindCtrls();
            ShopItem item = (group as ShopItemPreview).shopItem;
            IvtrItemTemplate template = Template.GetValue(item.ItemID) as IvtrItemTemplate;
            _name.text = template != null ? template.name : string.Empty;
            _price.text = item.Price1.ToString();
            _currency.text = item.MoneyType.ToString();
            NGUITools.SetActive(_checkmark, (Proxy.GetListView().Controller as ShopController).IsInCart(item));
        }

        void OnClickRow(GameObject go)
        {
            ShopController controller = Proxy.GetListView().Controller as ShopController;
            ShopItem item = (Proxy.GetData() as ShopItemPreview).shopItem;
            controller.SetItemSelected(item, !controller.IsInCart(item));
            Proxy.Refresh();
        }
    }
}
