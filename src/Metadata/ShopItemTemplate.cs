namespace Metadata
{
    using System.IO;

    /// <summary>
    /// One entry of the shop: the item it sells (item_id), the shop and the category and sub
    /// category it is listed under, the gender it is for, the currency and its prices by slot (0
    /// debit, 2 credit). The template id is the entry's index in the game shop (GShopID).
    /// </summary>
    [System.Serializable]
    public class ShopItemTemplate : Template
    {
        public int item_id;
        public ShopType shop_type;
        public int category;
        public int sub_category;
        public Gender gender;
        public MoneyType money_type;
        public int[] prices;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            item_id = reader.ReadInt32();
            shop_type = (ShopType)reader.ReadInt32();
            category = reader.ReadInt32();
            sub_category = reader.ReadInt32();
            gender = (Gender)reader.ReadInt32();
            money_type = (MoneyType)reader.ReadInt32();
            prices = ReadInt32Array(reader);
        }
    }
}
