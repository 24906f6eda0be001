using Data;

namespace Chat
{
    /// <summary>
    /// Controller of the gift bag choice, registered by the item bag as "UIGiftbagController".
    /// </summary>
    public class GiftBagUIController : UIControllerBase
    {
        private int bagPos;

        public GiftBagUIController(string uiName) : base(uiName)
        {
        }

        /// <summary>
        /// Opens the choice of the gift bag at that inventory place: the bag is shown in the gift
        /// bag viewer of the synthetic screen.
        /// </summary>
        public void Open(int pos)
        {
            bagPos = pos;
            IvtrItem bag = Inventory.InventoryManager.GetItemAt(pos);
            UIControllerProvider.GetSyntheticController().OpenGiftBagViewer((Metadata.GiftBagTemplate)bag.BackupTemplate);
        }

        /// <summary>
        /// Opens the bag shown in the viewer with the gift chosen there, by its index in the bag.
        /// </summary>
        public void Select(int gift)
        {
            GiftBagIvtrItem bag = Inventory.InventoryManager.GetItemAt(bagPos) as GiftBagIvtrItem;
            if (bag != null)
            {
                bag.SelectGiftID = gift;
                bag.Use();
            }
        }
    }
}
