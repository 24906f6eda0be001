namespace Metadata
{
    /// <summary>
    /// IT_NORMAL is 0: the inventory's zero-type items are the IT_NORMAL ones.
    /// </summary>
    public enum ItemType
    {
        IT_NORMAL,
        IT_EQUIP,
        IT_ADORMENT,
        IT_FLY_ADORNMENT,
        IT_FACE,
        IT_MAKEUP,
        IT_SKINCOLOR,
        IT_EXPANDCARD,
        IT_GIFT_BAG_ORDINARY,
        IT_GIFT_BAG_SELECT,
        IT_GIFT_BAG_RANDOM,
        IT_LOTTERY_CHARGE,
        IT_MoneyExp
    }
}
