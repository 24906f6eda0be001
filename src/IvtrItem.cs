/// <summary>
/// An item held in the inventory; the equipment, adornment and other items derive from it.
/// </summary>
public class IvtrItem
{
}
