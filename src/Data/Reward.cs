using UnityEngine;
using App.Avatars;

/// <summary>
/// What a reward card shows: the icon (the reward owns its loader), how many, and the item's
/// colour, which picks the card's colour sprite.
/// </summary>
public class Reward
{
    public RenewRecord icon;
    public int count;
    public Color color;
}
