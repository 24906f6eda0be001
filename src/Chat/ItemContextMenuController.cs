using System.Collections;
using App;
using Data;

namespace Chat
{
    /// <summary>
    /// The menu of an item clicked in the bag: use it, sell it or renew it. The menu is shown in
    /// the bag dialog, with only the actions the item allows; each action closes it.
    /// </summary>
    public class ItemContextMenuController : UIControllerBase
    {
        private IvtrItem m_item;
        private UIDlgItemBag m_itemBag;

        public ItemContextMenuController(string uiName) : base(uiName)
        {
        }

        public override IEnumerator LoadView()
        {
            return null;
        }

        public void Show(IvtrItem item)
        {
            m_item = item;
            UIComponentLoader.GetInstance().Load(typeof(UIDlgItemBag), OnBagLoaded);
        }

        public void Use()
        {
            Hide();
            UIControllerProvider.GetItemBagController().UseItem(m_item.PosInInventory);
        }

        /// <summary>
        /// An item in use is not sold.
        /// </summary>
        public void Sell()
        {
            Hide();
            UIControllerProvider.GetItemBagController().SellItem(m_item);
        }

        public void Renew()
        {
            Hide();
            UIControllerProvider.GetItemBagController().ShowRenew(m_item);
        }

        private void Hide()
        {
            if (m_itemBag != null)
            {
                m_itemBag.HideContextMenu();
            }
        }

        /// <summary>
        /// Expired items can only be renewed or sold; only items with an expiry date are renewed.
        /// </summary>
        private void OnBagLoaded(UnityEngine.Component comp)
        {
            m_itemBag = comp as UIDlgItemBag;
            m_itemBag.ShowContextMenu(m_item.Name, !m_item.OutOfDate, m_item.CanSell && !m_item.Active, m_item.ExpireDate != 0);
        }
    }
}
