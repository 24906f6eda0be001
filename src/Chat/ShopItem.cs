using App.Avatars;
using LANRAREL;
using LANRAREL.Rpcdata;
using Metadata;

/// <summary>
/// One entry of the shop, over its ShopItemTemplate: the item sold, its prices and currency, and
/// the count the player is about to buy (ShoppingCount, 1 until the cart or quick buy sets it).
/// </summary>
public class ShopItem
{
    protected ShopItemTemplate template;

    public int ShoppingCount = 1;

    public ShopItem(ShopItemTemplate template)
    {
        this.template = template;
    }

    /// <summary>
    /// The entry's index in the game shop: its template id.
    /// </summary>
    public int GShopID
    {
        get { return template.id; }
    }

    public int ItemID
    {
        get { return template.item_id; }
    }

    public int Category
    {
        get { return template.category; }
    }

    public int SubCategory
    {
        get { return template.sub_category; }
    }

    public Gender Gender
    {
        get { return template.gender; }
    }

    public MoneyType MoneyType
    {
        get { return template.money_type; }
    }

    /// <summary>
    /// The debit price, slot 0.
    /// </summary>
    public int Price1
    {
        get { return GetPrice(0); }
    }

    /// <summary>
    /// The credit price, slot 2.
    /// </summary>
    public int Price3
    {
        get { return GetPrice(2); }
    }

    private int GetPrice(int slot)
    {
        // A slot the template does not price costs nothing.
        if (template.prices == null || slot >= template.prices.Length)
        {
            return 0;
        }
        return template.prices[slot];
    }

    /// <summary>
    /// The purchase of ShoppingCount of this entry paid from the given price slot.
    /// </summary>
    public ShoppingDetail PackShoppingDetail(int slot)
    {
        return new ShoppingDetail
        {
            gshop_idx = GShopID,
            count = ShoppingCount,
            slot = (byte)slot
        };
    }

    /// <summary>
    /// Asks the server to buy ShoppingCount of this entry with its currency, paid from the given
    /// price slot; the reply is ItemShopping_Re.
    /// </summary>
    public void Buy(int slot)
    {
        CommandSender.Send(new ItemShopping
        {
            detail = PackShoppingDetail(slot),
            currency_type = (byte)MoneyType
        });
    }

    /// <summary>
    /// Dresses or undresses the try-on actor. Only worn items (equipment, adornments) change it;
    /// any other entry leaves the actor as it is.
    /// </summary>
    public virtual void OnSelected(CharacterDisplay actor, bool selected)
    {
    }

    /// <summary>
    /// Puts the item on the actor's character, or takes it off; the pieces it displaces are
    /// destroyed.
    /// </summary>
    protected void Wear(CharacterDisplay actor, bool selected)
    {
        Character character = actor.Character;
        if (character == null)
        {
            return;
        }
        if (selected)
        {
            ItemDisplay display = ItemDisplay.Create(ItemID);
            if (display == null)
            {
                return;
            }
            foreach (ItemDisplay removed in character.PutItemAndRefresh(display))
            {
                removed.DestroyObject();
                removed.Dispose();
            }
        }
        else
        {
            ItemDisplay worn = character.GetItemById(ItemID);
            if (worn != null)
            {
                character.RemoveSlot(worn.Pos);
                worn.DestroyObject();
                worn.Dispose();
            }
        }
    }

    /// <summary>
    /// The price of slot 1, between the debit and the credit price.
    /// </summary>
    public int Price2
    {
        get { return GetPrice(1); }
    }
}
