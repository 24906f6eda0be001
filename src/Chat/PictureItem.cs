using App.Avatars;
using Metadata;

/// <summary>
/// The display of an item shown in a list row (shop, cart, quick buy) rather than worn: the item's
/// model fetched from its bundle, in the slot its template names (0 for items that are not worn).
/// </summary>
public class PictureItem : ItemDisplay
{
    public PictureItem(int id)
        : base(id, SlotOf(id))
    {
    }

    private static int SlotOf(int id)
    {
        Template template = Template.GetValue(id);
        EquipmentTemplate equipment = template as EquipmentTemplate;
        if (equipment != null)
        {
            return equipment.equip_location;
        }
        FlyAdornmentTemplate adornment = template as FlyAdornmentTemplate;
        if (adornment != null)
        {
            return adornment.equip_location;
        }
        return 0;
    }
}
