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
    }
}
