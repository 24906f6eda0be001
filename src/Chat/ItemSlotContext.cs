/*
 * A refreshable group that carries the shop category of its item slot.
 */
using App;

namespace Chat
{
    public class ItemSlotContext : RefreshableGroup
    {
        public ShopController.ShopCategory ItemSlot;
    }
}
