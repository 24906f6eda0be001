using App;

namespace Chat
{
    /// <summary>
    /// The data of one bag tab: the category it filters the items by.
    /// </summary>
    public class CategoryListItem : RefreshableGroup
    {
        public ItemBagController.ItemCategory Category;
    }
}
