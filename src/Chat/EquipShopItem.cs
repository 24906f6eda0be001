using App.Avatars;
using Metadata;

/// <summary>
/// A shop entry that sells equipment: trying it on puts the piece in its slot on the actor.
/// </summary>
public class EquipShopItem : ShopItem
{
    public EquipShopItem(ShopItemTemplate template)
        : base(template)
    {
    }

    public override void OnSelected(CharacterDisplay actor, bool selected)
    {
        Wear(actor, selected);
    }
}
