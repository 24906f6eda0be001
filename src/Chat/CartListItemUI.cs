/*
 * Fills one cart row from its CartItem. The child labels and the remove button are found lazily on
 * the first bind or update. Each update writes the item's template name, count, price and
 * currency, and the remove button hands the row's shop item back to the list's
 * ShoppingCartController.
 */
using App;
using App.Avatars;
using Metadata;
using UnityEngine;

namespace Chat
{
    /// <summary>
    /// A row of the shopping cart: the item's name, the count bought, its price and currency, and a
    /// button that takes it out of the cart.
    /// </summary>
    public class CartListItemUI : UIListItemBase
    {
        private UILabel _name;
        private UILabel _count;
        private UILabel _price;
        private UILabel _currency;

        void FindCtrls()
        {
            // The name label doubles as the guard, so the lookups and the click handler are set up
            // once, however many times binding and updating run.
            if (_name != null)
            {
                return;
            }
            _name = transform.Find("Label_name").GetComponent<UILabel>();
            _count = transform.Find("Label_count").GetComponent<UILabel>();
            _price = transform.Find("Label_price").GetComponent<UILabel>();
            _currency = transform.Find("Label_currency").GetComponent<UILabel>();
            UIEventListener.Get(transform.Find("Button_remove").gameObject).onClick = OnClickRemove;
        }

        protected override void OnBindProxy(IRefreshable proxy)
        {
            FindCtrls();
        }

        protected override void OnUpdateItem(RefreshableGroup group)
        {
            FindCtrls();
            CartItem item = group as CartItem;
            IvtrItemTemplate template = Template.GetValue(item.shopItem.ItemID) as IvtrItemTemplate;
            // An item ID with no inventory template gives an empty name.
            _name.text = template != null ? template.name : string.Empty;
            _count.text = item.shopItem.ShoppingCount.ToString();
            // Credit purchases show Price3; every other buy mode shows Price1.
            _price.text = (item.buyMode == Balance.Credit ? item.shopItem.Price3 : item.shopItem.Price1).ToString();
            _currency.text = item.shopItem.MoneyType.ToString();
        }

        void OnClickRemove(GameObject go)
        {
            (Proxy.GetListView().Controller as ShoppingCartController).RemoveFromCart((Proxy.GetData() as CartItem).shopItem);
        }
    }
}
