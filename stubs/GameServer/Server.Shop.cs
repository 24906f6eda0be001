// Stand-in for the game server: the answers to the shop's purchases and gifts, priced by the shipped
// shop entries (the ShopItemTemplate records of assets/metadata/templates/all.json) and paid from the
// role's money; a purchase is followed by the item notice and the money notices. A piece bought lasts the
// time its price slot buys, as a renewal does.
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;
using Metadata;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>The retcode of a gift to a name no role holds: the text of system message 4019.</summary>
        public const int NoSuchRole = 4019;
        /// <summary>The retcode of a gift to the giver: the text of system message 4020.</summary>
        public const int GiftToSelf = 4020;
        /// <summary>The retcode of a gift of what no shop entry prices: the text of system message 4021.</summary>
        public const int NotSold = 4021;

        private void AddShopAnswers()
        {
            Answer<ItemShopping>(ItemShopping.COMMAND_TYPE, OnItemShopping);
            Answer<ItemShoppingSend>(ItemShoppingSend.COMMAND_TYPE, OnItemShoppingSend);
        }

        /// <summary>What count of the entry costs at the price slot; -1 when no entry prices it.</summary>
        private static int ShopPrice(ShoppingDetail detail)
        {
            System.Collections.Generic.List<int> prices = TemplateInts(detail.gshop_idx, "prices");
            return detail.count <= 0 || detail.slot >= prices.Count ? -1 : prices[detail.slot] * detail.count;
        }

        /// <summary>What the purchase gives: the entry's item, lasting the time its price slot buys.</summary>
        private static Item Bought(ShoppingDetail detail)
        {
            return new Item { Id = TemplateInt(detail.gshop_idx, "item_id"), Count = detail.count, CreateDate = Now(), ExpireDate = Now() + Term(detail.slot) };
        }

        /// <summary>
        /// Buys count of the entry in its currency (all cash: the bound cash first): the item and money
        /// notices, then the answer; refused when no entry prices it, the backpack is full or the money
        /// is short.
        /// </summary>
        private void OnItemShopping(Session session, ItemShopping request)
        {
            Role role = session.Role;
            ShoppingDetail detail = request.detail;
            int price = ShopPrice(detail);
            int retcode = role == null || price < 0 || FreeSlots(role) == 0 ? Failed
                : !Pay(role, (MoneyType)TemplateInt(detail.gshop_idx, "money_type"), price) ? NotEnoughMoney : 0;
            if (retcode == 0)
            {
                Give(session.Role, Bought(detail));
                SendMoney(session);
            }
            session.Send(new ItemShopping_Re { retcode = retcode, gshop_idx = detail.gshop_idx });
        }

        /// <summary>
        /// A gift bought in the shop for the role named receiver_name: the giver pays the whole of it,
        /// in game coins what is priced so and in cash the rest (bound cash is not given), the items go
        /// to the receiver (announced to his game when he plays) and a mail in the receiver's players' mailbox
        /// tells of them.
        /// </summary>
        private void OnItemShoppingSend(Session session, ItemShoppingSend request)
        {
            Role role = session.Role;
            Role receiver = State.FindRole(request.receiver_name.getString());
            int cash = 0, coins = 0;
            bool priced = true;
            foreach (ShoppingDetail detail in request.details)
            {
                int price = ShopPrice(detail);
                priced &= price >= 0;
                if ((MoneyType)TemplateInt(detail.gshop_idx, "money_type") == MoneyType.GameCoin)
                {
                    coins += price;
                }
                else
                {
                    cash += price;
                }
            }
            int retcode = role == null ? Failed : receiver == null ? NoSuchRole : receiver == role ? GiftToSelf : !priced ? NotSold
                : role.GetMoney((int)MoneyType.R) < cash || role.GetMoney((int)MoneyType.GameCoin) < coins ? NotEnoughMoney : 0;
            if (retcode == 0)
            {
                Pay(role, MoneyType.R, cash);
                Pay(role, MoneyType.GameCoin, coins);
                foreach (ShoppingDetail detail in request.details)
                {
                    Give(receiver, Bought(detail));
                }
                Deliver(receiver, new Mail(), false);
                if (cash + coins > 0)
                {
                    SendMoney(session);
                }
            }
            session.Send(new ItemShoppingSend_Re { retcode = retcode, receiver_name = (Octets)request.receiver_name.Clone() });
        }
    }
}
