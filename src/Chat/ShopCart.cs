using System.Collections;
using System.Collections.Generic;
using Metadata;

/// <summary>
/// The entries picked for buying, one cart for each gender, in the order they were picked. An entry
/// is held once however often it is added.
/// </summary>
public class ShopCart : IEnumerable<ShopItem>
{
    private static Dictionary<Gender, ShopCart> carts = new Dictionary<Gender, ShopCart>();

    private List<ShopItem> items = new List<ShopItem>();

    public static ShopCart Instance(Gender gender)
    {
        ShopCart cart;
        if (!carts.TryGetValue(gender, out cart))
        {
            cart = new ShopCart();
            carts.Add(gender, cart);
        }
        return cart;
    }

    public int Count
    {
        get { return items.Count; }
    }

    public void Add(ShopItem item)
    {
        if (!items.Contains(item))
        {
            items.Add(item);
        }
    }

    public void Remove(ShopItem item)
    {
        items.Remove(item);
    }

    public void Clear()
    {
        items.Clear();
    }

    public IEnumerator<ShopItem> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
