using App.Avatars;
using Metadata;

/// <summary>
/// A shop entry that sells a fly or ride adornment: trying it on puts the adornment on the actor
/// and plays its stand, taking it off goes back to standing on the ground.
/// </summary>
public class AdormentShopItem : ShopItem
{
    public AdormentShopItem(ShopItemTemplate template)
        : base(template)
    {
    }

    public override void OnSelected(CharacterDisplay actor, bool selected)
    {
        Wear(actor, selected);
        if (selected)
        {
            actor.ApplyAdornment(Metadata.Template.GetValue(ItemID) as FlyAdornmentTemplate, true);
        }
        else
        {
            actor.ShowDefault();
        }
    }
}
