using App;
using Chat;

/// <summary>
/// A tab of the item bag, over an item category.
/// </summary>
public class InventoryCategoryListItemUI : CategoryTabUI
{
    protected override void GetSprites(RefreshableGroup group, out string background, out string checkmark)
    {
        ItemBagController.ItemCategory category = (group as CategoryListItem).Category;
        background = category.BackgroundSprite;
        checkmark = category.CheckmarkSprite;
    }

    protected override void Select()
    {
        (Proxy.GetListView().Controller as ItemBagController).SelectCategory(Proxy);
    }
}
