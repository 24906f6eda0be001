// Stand-in for the game server: the answers to the item and inventory requests, from the role's
// inventory and money and the shipped templates (assets/metadata/templates/all.json); every change is
// followed by the item notices and the money notices the client keeps its bag and money by.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;
using Metadata;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>The retcode of a payment the role's money does not cover: the text of system message 2.</summary>
        public const int NotEnoughMoney = 2;
        /// <summary>The retcode of a request for items the role does not hold: the text of system message 6.</summary>
        public const int MissingItems = 6;

        /// <summary>The shipped templates by id, as their JSON records.</summary>
        private static readonly Dictionary<int, JsonElement> templates = LoadTemplates();

        private void AddItemAnswers()
        {
            Answer<InventoryGet>(InventoryGet.COMMAND_TYPE, OnInventoryGet);
            Answer<InventoryEnlarge>(InventoryEnlarge.COMMAND_TYPE, OnInventoryEnlarge);
            Answer<ItemUse>(ItemUse.COMMAND_TYPE, OnItemUse);
            Answer<ItemSell>(ItemSell.COMMAND_TYPE, OnItemSell);
            Answer<ItemMultiSell>(ItemMultiSell.COMMAND_TYPE, OnItemMultiSell);
            Answer<ItemRecharge>(ItemRecharge.COMMAND_TYPE, OnItemRecharge);
            Answer<ItemCombine>(ItemCombine.COMMAND_TYPE, OnItemCombine);
            Answer<ItemSend>(ItemSend.COMMAND_TYPE, OnItemSend);
        }

        private static Dictionary<int, JsonElement> LoadTemplates()
        {
            Dictionary<int, JsonElement> byId = new Dictionary<int, JsonElement>();
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "assets", "metadata", "templates", "all.json");
                if (File.Exists(path))
                {
                    foreach (JsonElement record in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateArray())
                    {
                        byId[record.GetProperty("id").GetInt32()] = record;
                    }
                    break;
                }
            }
            return byId;
        }

        /// <summary>A number field of the template of that id; 0 when it has none.</summary>
        private static int TemplateInt(int id, string field)
        {
            JsonElement record, value;
            return templates.TryGetValue(id, out record) && record.TryGetProperty(field, out value) && value.ValueKind == JsonValueKind.Number ? value.GetInt32() : 0;
        }

        private static bool TemplateFlag(int id, string field)
        {
            JsonElement record, value;
            return templates.TryGetValue(id, out record) && record.TryGetProperty(field, out value) && value.ValueKind == JsonValueKind.True;
        }

        private static List<int> TemplateInts(int id, string field)
        {
            List<int> values = new List<int>();
            JsonElement record, value;
            if (templates.TryGetValue(id, out record) && record.TryGetProperty(field, out value))
            {
                foreach (JsonElement e in value.EnumerateArray())
                {
                    values.Add(e.GetInt32());
                }
            }
            return values;
        }

        private static Item ItemAt(Role role, int pos)
        {
            Item item = null;
            if (role != null)
            {
                role.Items.TryGetValue(pos, out item);
            }
            return item;
        }

        private static int Now()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>The role's three balances, as the client keeps them.</summary>
        private static void SendMoney(Session session)
        {
            Role role = session.Role;
            session.Send(new MoneyNotify { money = role.GetMoney((int)MoneyType.GameCoin) });
            session.Send(new CashNotify { cash = role.GetMoney((int)MoneyType.R) });
            session.Send(new BindCashNotify { bindcash = role.GetMoney((int)MoneyType.RBinding) });
        }

        /// <summary>Takes price in the currency (all cash: the bound cash first); false when it is short.</summary>
        private static bool Pay(Role role, MoneyType currency, int price)
        {
            if (currency == MoneyType.RAll)
            {
                int bound = Math.Min(price, role.GetMoney((int)MoneyType.RBinding));
                if (role.GetMoney((int)MoneyType.R) < price - bound)
                {
                    return false;
                }
                role.Money[(int)MoneyType.RBinding] = role.GetMoney((int)MoneyType.RBinding) - bound;
                role.Money[(int)MoneyType.R] = role.GetMoney((int)MoneyType.R) - (price - bound);
                return true;
            }
            if (role.GetMoney((int)currency) < price)
            {
                return false;
            }
            role.Money[(int)currency] = role.GetMoney((int)currency) - price;
            return true;
        }

        /// <summary>Gives the role the item and announces it to the role's connections; false when the backpack is full.</summary>
        private bool Give(Role role, Item item)
        {
            int pos = role.Put(item);
            if (pos >= 0)
            {
                SendTo(role, new ItemObstainNotify { id = item.Id, count = item.Count, slot_count = role.Items[pos].Count, pos = pos, create_date = item.CreateDate, expire_date = item.ExpireDate });
            }
            return pos >= 0;
        }

        /// <summary>Takes count units of the item at pos and announces it.</summary>
        private static void Take(Session session, int pos, int count)
        {
            Item item = session.Role.Items[pos];
            item.Count -= count;
            if (item.Count == 0)
            {
                session.Role.Items.Remove(pos);
            }
            session.Send(new ItemUseNotify { pos = pos, id = item.Id, count = count });
        }

        private static int FreeSlots(Role role)
        {
            return role.Capacity - (role.Items.Count - role.Items.Keys.Count(pos => pos < Inventory.InventoryManager.BackpackOffset));
        }

        private void OnInventoryGet(Session session, InventoryGet request)
        {
            InventoryGet_Re reply = new InventoryGet_Re { retcode = session.Role == null ? Failed : 0 };
            if (session.Role != null)
            {
                foreach (KeyValuePair<int, Item> held in session.Role.Items)
                {
                    Item item = held.Value;
                    reply.items.Add(new GInventory { id = item.Id, pos = held.Key, count = item.Count, create_date = item.CreateDate, expire_date = item.ExpireDate });
                }
                reply.capacity = session.Role.Capacity;
            }
            session.Send(reply);
            if (session.Role != null)
            {
                SendMoney(session);
            }
        }

        /// <summary>An expand card of the role's is used up for the new capacity.</summary>
        private void OnInventoryEnlarge(Session session, InventoryEnlarge request)
        {
            Role role = session.Role;
            int card = -1;
            if (role != null)
            {
                foreach (KeyValuePair<int, Item> held in role.Items)
                {
                    if (TemplateInt(held.Value.Id, "element_type") == (int)ItemType.IT_EXPANDCARD)
                    {
                        card = held.Key;
                    }
                }
            }
            bool ok = card >= 0 && request.new_capacity == role.Capacity + 1;
            if (ok)
            {
                role.Capacity = request.new_capacity;
            }
            session.Send(new InventoryEnlarge_Re { retcode = ok ? 0 : card < 0 ? MissingItems : Failed, new_capacity = role == null ? 0 : role.Capacity });
            if (ok)
            {
                Take(session, card, 1);
            }
        }

        /// <summary>
        /// Uses count units of the item: the reply, then the notice of the use. A piece of equipment is put on. A gift bag opens: an
        /// ordinary one gives all its gifts for each bag, a random one one drawn, a select one the one
        /// chosen (reserved1, its index); each gift is announced, then the opening.
        /// </summary>
        private void OnItemUse(Session session, ItemUse request)
        {
            Item item = ItemAt(session.Role, request.pos);
            bool ok = item != null && request.count > 0 && request.count <= item.Count;
            List<int> gifts = new List<int>();
            ItemType type = item == null ? ItemType.IT_NORMAL : (ItemType)TemplateInt(item.Id, "element_type");
            if (ok && type >= ItemType.IT_GIFT_BAG_ORDINARY && type <= ItemType.IT_GIFT_BAG_RANDOM)
            {
                List<int> held = TemplateInts(item.Id, "items");
                for (int i = 0; i < request.count; i++)
                {
                    if (type == ItemType.IT_GIFT_BAG_ORDINARY)
                    {
                        gifts.AddRange(held);
                    }
                    else if (type == ItemType.IT_GIFT_BAG_RANDOM && held.Count > 0)
                    {
                        gifts.Add(held[random.Next(held.Count)]);
                    }
                    else if (type == ItemType.IT_GIFT_BAG_SELECT && request.reserved1 >= 0 && request.reserved1 < held.Count)
                    {
                        gifts.Add(held[request.reserved1]);
                    }
                }
                ok = gifts.Count > 0 && gifts.Count <= FreeSlots(session.Role) + (item.Count == request.count ? 1 : 0);
            }
            session.Send(new ItemUse_Re { retcode = ok ? 0 : Failed, pos = request.pos, pocket_type = request.pocket_type });
            if (!ok)
            {
                return;
            }
            Take(session, request.pos, request.count);
            if (type == ItemType.IT_EQUIP)
            {
                Wear(session, item.Id);
            }
            for (int i = 0; type == ItemType.IT_LOTTERY_CHARGE && i < request.count; i++)
            {
                DrawLottery(session, item.Id);
            }
            if (gifts.Count > 0)
            {
                ItemGiftBagOpenNotify opened = new ItemGiftBagOpenNotify { id = item.Id, gift_type = (int)type };
                foreach (int gift in gifts)
                {
                    Give(session.Role, new Item { Id = gift, CreateDate = Now() });
                    opened.obtain_items.Add(new GPair { key = gift, value = 1 });
                }
                session.Send(opened);
            }
        }

        /// <summary>The role puts the piece on, as its brief info tells from then on: it takes the place of the piece
        /// worn at its location, which goes back to the backpack.</summary>
        private void Wear(Session session, int id)
        {
            Role role = session.Role;
            int location = TemplateInt(id, "equip_location");
            int worn = role.Equipment.Find(other => TemplateInt(other, "equip_location") == location);
            if (worn != 0)
            {
                role.Equipment.Remove(worn);
                Give(role, new Item { Id = worn, CreateDate = Now() });
            }
            role.Equipment.Add(id);
        }

        /// <summary>Sells count units of the item at pos, if its template lets it be sold, for its template's worth; what they brought, or -1.</summary>
        private static int Sell(Session session, int pos, int count)
        {
            Item item = ItemAt(session.Role, pos);
            if (item == null || count <= 0 || count > item.Count || !TemplateFlag(item.Id, "can_sell"))
            {
                return -1;
            }
            int earned = TemplateInt(item.Id, "server_sell_price") * count;
            session.Role.Earn(item.CurrencyType, earned);
            Take(session, pos, count);
            return earned;
        }

        /// <summary>Sells the whole stack; currency is what the sale brought.</summary>
        private void OnItemSell(Session session, ItemSell request)
        {
            Item item = ItemAt(session.Role, request.pos);
            int earned = item == null ? -1 : Sell(session, request.pos, item.Count);
            if (earned < 0)
            {
                session.Send(new ItemSell_Re { retcode = item == null ? MissingItems : Failed });
                return;
            }
            session.Send(new ItemSell_Re { id = item.Id, currency_type = item.CurrencyType, currency = earned });
            SendMoney(session);
        }

        /// <summary>Sells each position's count (key: position, value: count); the money by currency, and the positions refused.</summary>
        private void OnItemMultiSell(Session session, ItemMultiSell request)
        {
            ItemMultiSell_Re reply = new ItemMultiSell_Re { retcode = session.Role == null ? Failed : 0 };
            Dictionary<int, int> earnedByCurrency = new Dictionary<int, int>();
            foreach (GPair sold in request.itemlist)
            {
                Item item = ItemAt(session.Role, sold.key);
                int earned = Sell(session, sold.key, sold.value);
                if (earned < 0)
                {
                    reply.itemsell_fails.Add(new GPair { key = sold.key, value = sold.value });
                    continue;
                }
                int total;
                earnedByCurrency.TryGetValue(item.CurrencyType, out total);
                earnedByCurrency[item.CurrencyType] = total + earned;
            }
            foreach (KeyValuePair<int, int> earned in earnedByCurrency)
            {
                reply.currencylist.Add(new GPair { key = earned.Key, value = earned.Value });
            }
            if (reply.retcode == 0 && earnedByCurrency.Count == 0)
            {
                reply.retcode = Failed;
            }
            session.Send(reply);
            if (earnedByCurrency.Count > 0)
            {
                SendMoney(session);
            }
        }

        /// <summary>
        /// Renews the item at pos by its shop entry (index): the price of the slot (0 a week, 2 a month)
        /// in the currency chosen, from the later of its expire date and now.
        /// </summary>
        private void OnItemRecharge(Session session, ItemRecharge request)
        {
            Item item = ItemAt(session.Role, request.pos);
            List<int> prices = TemplateInts(request.index, "prices");
            int retcode = item == null || item.Id != TemplateInt(request.index, "item_id") || item.ExpireDate == -1 || request.slot < 0 || request.slot >= prices.Count ? MissingItems
                : !Pay(session.Role, (MoneyType)request.currency_type, prices[request.slot]) ? NotEnoughMoney : 0;
            if (retcode == 0)
            {
                item.ExpireDate = Math.Max(item.ExpireDate, Now()) + Term(request.slot);
            }
            session.Send(new ItemRecharge_Re { retcode = retcode, pos = request.pos, expire_date = item == null ? 0 : item.ExpireDate });
            if (retcode == 0)
            {
                SendMoney(session);
            }
        }

        /// <summary>The time a price slot buys: slot 0 a week, the others a month.</summary>
        private static int Term(int slot)
        {
            return (slot == 0 ? 7 : 30) * 24 * 3600;
        }

        /// <summary>
        /// Crafts the formula (combineid): its materials, one of each, and its game coins are taken, and
        /// its item is given.
        /// </summary>
        private void OnItemCombine(Session session, ItemCombine request)
        {
            Role role = session.Role;
            List<int> materials = TemplateInts(request.combineid, "materials");
            int money = TemplateInt(request.combineid, "money");
            int made = TemplateInt(request.combineid, "item_id");
            List<int> found = new List<int>();
            foreach (int material in materials)
            {
                foreach (KeyValuePair<int, Item> held in role.Items)
                {
                    if (held.Value.Id == material && !found.Contains(held.Key))
                    {
                        found.Add(held.Key);
                        break;
                    }
                }
            }
            int retcode = made == 0 || found.Count < materials.Count ? MissingItems
                : role.GetMoney((int)MoneyType.GameCoin) < money ? NotEnoughMoney : 0;
            session.Send(new ItemCombine_Re { retcode = retcode, combineid = request.combineid, money = retcode == 0 ? money : 0, obtain_itemid = retcode == 0 ? made : 0 });
            if (retcode != 0)
            {
                return;
            }
            Pay(role, MoneyType.GameCoin, money);
            foreach (int pos in found)
            {
                Take(session, pos, 1);
            }
            Give(session.Role, new Item { Id = made, CreateDate = Now() });
            SendMoney(session);
        }

        /// <summary>Moves count units of the item to the role named receiver_name.</summary>
        private void OnItemSend(Session session, ItemSend request)
        {
            Item item = ItemAt(session.Role, request.item_pos);
            Role receiver = State.FindRole(request.receiver_name.getString());
            bool ok = item != null && receiver != null && receiver != session.Role
                && request.count > 0 && request.count <= item.Count
                && receiver.Put(new Item { Id = item.Id, Count = (int)request.count, CurrencyType = item.CurrencyType }) >= 0;
            if (ok)
            {
                item.Count -= (int)request.count;
                if (item.Count == 0)
                {
                    session.Role.Items.Remove(request.item_pos);
                }
            }
            session.Send(new ItemSend_Re { retcode = ok ? 0 : Failed, receiver_name = (Octets)request.receiver_name.Clone() });
        }
    }
}
