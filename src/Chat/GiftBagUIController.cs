using Data;

namespace Chat
{
    /// <summary>
    /// Controller of the gift bag choice, registered by the item bag as "UIGiftbagController".
    /// </summary>
    public class GiftBagUIController : UIControllerBase
    {
        public GiftBagUIController(string uiName) : base(uiName)
        {
        }

        /// <summary>
        /// Opens the choice of the gift bag at that inventory place: the bag is shown in the gift
        /// bag viewer of the synthetic screen.
        /// </summary>
        public void b(int pos)
        {
            IvtrItem bag = Inventory.InventoryManager.GetItemAt(pos);
            UIControllerProvider.GetSyntheticController().OpenGiftBagViewer((Metadata.GiftBagTemplate)bag.BackupTemplate);
        }
    }
}
