/*
 * Reads the shop's message texts: ten length-prefixed strings after the base config fields, taken
 * in the order the fields are declared, so the data must list them in that order too.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class ShopWords : Config
    {
        public string ask_when_need_recharge;
        public string confirm_buy_hint;
        public string hint_buy_success;
        public string hint_buy_wrong_gender;
        public string hint_give_rbind_item_will_cost_r;
        public string no_item_hint;
        public string no_item_in_shopcart;
        public string not_enough_money;
        public string send_success;
        public string will_send_all_items;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            // The stream neither names nor counts these strings. Inserting a string anywhere but
            // at the end would shift every later text into the wrong field.
            ask_when_need_recharge = reader.ReadString();
            confirm_buy_hint = reader.ReadString();
            hint_buy_success = reader.ReadString();
            hint_buy_wrong_gender = reader.ReadString();
            hint_give_rbind_item_will_cost_r = reader.ReadString();
            no_item_hint = reader.ReadString();
            no_item_in_shopcart = reader.ReadString();
            not_enough_money = reader.ReadString();
            send_success = reader.ReadString();
            will_send_all_items = reader.ReadString();
        }
    }
}
