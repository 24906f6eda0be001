/*
 * A shop category tab. Its sprites come from the category held by the group's ItemSlotContext, and
 * selecting the tab tells the list's ShopController which proxy was chosen.
 */
using App;

namespace Chat
{
    /// <summary>
    /// A tab of the shop, over a shop category.
    /// </summary>
    public class ShopCategoryListItemUI : CategoryTabUI
    {
        protected override void GetSprites(RefreshableGroup group, out string background, out string checkmark)
        {
            ShopController.ShopCategory category = (group as ItemSlotContext).ItemSlot;
            background = category.BackgroundSprite;
            checkmark = category.CheckmarkSprite;
        }

        protected override void Select()
        {
            (Proxy.GetListView().Controller as ShopController).SelectCategory(Proxy);
        }
    }
}
