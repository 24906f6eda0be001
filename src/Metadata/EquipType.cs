namespace Metadata
{
    /// <summary>
    /// Each value is the character slot that the piece takes (cast to int for the slot lookup):
    /// head 2, upper 3, lower 4 and foot 5 as the role pattern code reads them; the pieces that
    /// block the upper, lower and foot slots as that code checks slots 6, 7, 8, 33 and 34.
    /// </summary>
    public enum EquipType
    {
        Head = 2,
        Upper = 3,
        Lower = 4,
        Foot = 5,
        WholeBody = 6,
        UpperAll = 7,
        LowerAllBody = 8,
        LowerAll = 33,
        AllBody = 34,
        Vehicle
    }
}
