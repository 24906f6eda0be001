using System.Collections;
using System.Collections.Generic;
using Metadata;

/// <summary>
/// The shop's entries, one list for each shop and gender, built by Init from the shop templates. A
/// gender's list holds the entries for that gender and for both. GetSubShop1 and GetSubShop2 narrow
/// a list to a category and to a category's sub category.
/// </summary>
public class Shop : IEnumerable<ShopItem>
{
    private static Dictionary<ShopType, Shop>[] shops = new Dictionary<ShopType, Shop>[0];

    private static Dictionary<int, ShopItem> itemsByItemId = new Dictionary<int, ShopItem>();

    private List<ShopItem> items = new List<ShopItem>();

    /// <summary>
    /// Rebuilds every list from the templates. An item sold by several entries is found by
    /// FindItemInShop through its first entry.
    /// </summary>
    public static void Init(IEnumerable<ShopItemTemplate> templates)
    {
        shops = new Dictionary<ShopType, Shop>[] { new Dictionary<ShopType, Shop>(), new Dictionary<ShopType, Shop>() };
        itemsByItemId = new Dictionary<int, ShopItem>();
        foreach (ShopItemTemplate template in templates)
        {
            ShopItem item = CreateItem(template);
            if (template.gender == Gender.Male || template.gender == Gender.Both)
            {
                GetOrAdd(template.shop_type, Gender.Male).items.Add(item);
            }
            if (template.gender == Gender.Female || template.gender == Gender.Both)
            {
                GetOrAdd(template.shop_type, Gender.Female).items.Add(item);
            }
            if (!itemsByItemId.ContainsKey(template.item_id))
            {
                itemsByItemId.Add(template.item_id, item);
            }
        }
    }

    private static ShopItem CreateItem(ShopItemTemplate template)
    {
        Template sold = Template.GetValue(template.item_id);
        if (sold is EquipmentTemplate)
        {
            return new EquipShopItem(template);
        }
        if (sold is FlyAdornmentTemplate)
        {
            return new AdormentShopItem(template);
        }
        return new ShopItem(template);
    }

    private static Shop GetOrAdd(ShopType shopType, Gender gender)
    {
        Dictionary<ShopType, Shop> byType = shops[(int)gender];
        Shop shop;
        if (!byType.TryGetValue(shopType, out shop))
        {
            shop = new Shop();
            byType.Add(shopType, shop);
        }
        return shop;
    }

    /// <summary>
    /// The list of a shop for a gender (Male or Female); an empty one before Init or when the shop
    /// sells nothing for that gender.
    /// </summary>
    public static Shop GetShop(ShopType shopType, Gender gender)
    {
        Shop shop = null;
        if ((int)gender < shops.Length)
        {
            shops[(int)gender].TryGetValue(shopType, out shop);
        }
        return shop ?? new Shop();
    }

    /// <summary>
    /// The entry that sells the item with that template id, or null.
    /// </summary>
    public static ShopItem FindItemInShop(int itemId)
    {
        ShopItem item;
        itemsByItemId.TryGetValue(itemId, out item);
        return item;
    }

    /// <summary>
    /// The entries of a category, in the order of the templates. The category's sort rule is
    /// passed on by the shop tabs, none of which sets one yet.
    /// </summary>
    public IEnumerable<ShopItem> GetSubShop1(uint category, SortRule rule)
    {
        return items.FindAll(item => (uint)item.Category == category);
    }

    /// <summary>
    /// The entries of a category's sub category, in the order of the templates.
    /// </summary>
    public IEnumerable<ShopItem> GetSubShop2(uint category, uint subCategory, SortRule rule)
    {
        return items.FindAll(item => (uint)item.Category == category && (uint)item.SubCategory == subCategory);
    }

    public IEnumerator<ShopItem> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// The colour sprite of an item card for each item colour, from the commonest (white) up.
    /// </summary>
    public static Dictionary<UnityEngine.Color, string> mapFromColor2Sprite = new Dictionary<UnityEngine.Color, string>
    {
        { new UnityEngine.Color(1f, 1f, 1f, 1f), "common_itemColor_01" },
        { new UnityEngine.Color(0f, 1f, 0f, 1f), "common_itemColor_02" },
        { new UnityEngine.Color(0f, 0f, 1f, 1f), "common_itemColor_03" },
        { new UnityEngine.Color(1f, 0f, 1f, 1f), "common_itemColor_04" },
        { new UnityEngine.Color(1f, 1f, 0f, 1f), "common_itemColor_05" }
    };
}
