// Stand-in for the game server: the answers to the item and inventory requests.
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace GameServer
{
    public partial class Server
    {
        private void AddItemAnswers()
        {
            Answer<InventoryGet>(InventoryGet.COMMAND_TYPE, OnInventoryGet);
            Answer<InventoryEnlarge>(InventoryEnlarge.COMMAND_TYPE, OnInventoryEnlarge);
            Answer<ItemUse>(ItemUse.COMMAND_TYPE, OnItemUse);
            Answer<ItemSell>(ItemSell.COMMAND_TYPE, OnItemSell);
            Answer<ItemSend>(ItemSend.COMMAND_TYPE, OnItemSend);
            Answer<ItemShoppingSend>(ItemShoppingSend.COMMAND_TYPE, OnItemShoppingSend);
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

        private void OnInventoryGet(Session session, InventoryGet request)
        {
            InventoryGet_Re reply = new InventoryGet_Re { retcode = session.Role == null ? Failed : 0 };
            if (session.Role != null)
            {
                foreach (Item item in session.Role.Items.Values)
                {
                    reply.items.Add(new GInventory { id = item.Id });
                }
                reply.capacity = session.Role.Capacity;
            }
            session.Send(reply);
        }

        private void OnInventoryEnlarge(Session session, InventoryEnlarge request)
        {
            Role role = session.Role;
            bool ok = role != null && request.new_capacity > role.Capacity;
            if (ok)
            {
                role.Capacity = request.new_capacity;
            }
            session.Send(new InventoryEnlarge_Re { retcode = ok ? 0 : Failed, new_capacity = role == null ? 0 : role.Capacity });
        }

        /// <summary>Uses count units of the item: the reply, then the notice of the use.</summary>
        private void OnItemUse(Session session, ItemUse request)
        {
            Item item = ItemAt(session.Role, request.pos);
            bool ok = item != null && request.count > 0 && request.count <= item.Count;
            session.Send(new ItemUse_Re { retcode = ok ? 0 : Failed, pos = request.pos, pocket_type = request.pocket_type });
            if (ok)
            {
                item.Count -= request.count;
                if (item.Count == 0)
                {
                    session.Role.Items.Remove(request.pos);
                }
                session.Send(new ItemUseNotify { pos = request.pos, id = item.Id, count = request.count, pocket_type = request.pocket_type });
            }
        }

        /// <summary>Sells the whole stack; currency is what the sale brought.</summary>
        private void OnItemSell(Session session, ItemSell request)
        {
            Item item = ItemAt(session.Role, request.pos);
            if (item == null)
            {
                session.Send(new ItemSell_Re { retcode = Failed });
                return;
            }
            int earned = item.Price * item.Count;
            Role role = session.Role;
            role.Items.Remove(request.pos);
            int money;
            role.Money.TryGetValue(item.CurrencyType, out money);
            role.Money[item.CurrencyType] = money + earned;
            session.Send(new ItemSell_Re { id = item.Id, currency_type = item.CurrencyType, currency = earned });
        }

        /// <summary>Moves count units of the item to the role named receiver_name.</summary>
        private void OnItemSend(Session session, ItemSend request)
        {
            Item item = ItemAt(session.Role, request.item_pos);
            Role receiver = State.FindRole(request.receiver_name.getString());
            bool ok = item != null && receiver != null && receiver != session.Role
                && request.count > 0 && request.count <= item.Count
                && receiver.Put(new Item { Id = item.Id, Count = (int)request.count, Price = item.Price, CurrencyType = item.CurrencyType }) >= 0;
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

        /// <summary>
        /// A gift bought in the shop for the role named receiver_name: only the receiver is checked, no
        /// money is taken; the gift arrives in the receiver's players' mailbox.
        /// </summary>
        private void OnItemShoppingSend(Session session, ItemShoppingSend request)
        {
            Role receiver = State.FindRole(request.receiver_name.getString());
            bool ok = session.Role != null && receiver != null && receiver != session.Role;
            if (ok)
            {
                Deliver(receiver, new Mail(), false);
            }
            session.Send(new ItemShoppingSend_Re { retcode = ok ? 0 : Failed, receiver_name = (Octets)request.receiver_name.Clone() });
        }
    }
}
