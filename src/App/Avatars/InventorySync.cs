using System.Collections.Generic;
using App;
using App.Avatars;
using Chat;
using Inventory;
using LANRAREL;
using LANRAREL.Rpcdata;
using Metadata;

namespace Data
{
    /// <summary>
    /// Fetches the player's inventory from the server once a run: WasRequested() tells whether it has
    /// come, Request() asks for it. From then on the server's item and money notices keep
    /// InventoryManager and the local player's money in step with the server.
    /// </summary>
    public class InventorySync
    {
        private static InventorySync instance = new InventorySync();

        private bool requested;

        private bool received;

        public static InventorySync GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// True once the inventory was asked for or has come.
        /// </summary>
        public bool WasRequested()
        {
            return requested || received;
        }

        public void Request()
        {
            requested = true;
            MessageDispatcher.AddCommandHandler("iiii", InventoryGet_Re.COMMAND_TYPE, MessageDispatcher.BaseLimit, OnInventory);
            // The bag takes an item notice before the screens that count from it (the slot machine's, at 3000).
            MessageDispatcher.AddCommandHandler("iiii", ItemObstainNotify.COMMAND_TYPE, MessageDispatcher.LargeLimit, OnItemObtained);
            MessageDispatcher.AddCommandHandler("iiii", ItemUseNotify.COMMAND_TYPE, MessageDispatcher.LargeLimit, OnItemUsed);
            MessageDispatcher.AddCommandHandler("iiii", ItemExpireNotify.COMMAND_TYPE, MessageDispatcher.BaseLimit, OnItemExpired);
            MessageDispatcher.AddCommandHandler("iiii", InventoryEnlarge_Re.COMMAND_TYPE, MessageDispatcher.BaseLimit, OnEnlarged);
            MessageDispatcher.AddCommandHandler("iiii", ItemSell_Re.COMMAND_TYPE, MessageDispatcher.BaseLimit, OnSold);
            MessageDispatcher.AddCommandHandler("iiii", ItemMultiSell_Re.COMMAND_TYPE, MessageDispatcher.BaseLimit, OnSold);
            MessageDispatcher.AddCommandHandler("iiii", ItemRecharge_Re.COMMAND_TYPE, MessageDispatcher.BaseLimit, OnRenewed);
            MessageDispatcher.AddCommandHandler("iiii", ItemGiftBagOpenNotify.COMMAND_TYPE, MessageDispatcher.BaseLimit, OnGiftBagOpened);
            MessageDispatcher.AddCommandHandler("iiii", MoneyNotify.COMMAND_TYPE, MessageDispatcher.BaseLimit, OnMoney);
            MessageDispatcher.AddCommandHandler("iiii", CashNotify.COMMAND_TYPE, MessageDispatcher.BaseLimit, OnMoney);
            MessageDispatcher.AddCommandHandler("iiii", BindCashNotify.COMMAND_TYPE, MessageDispatcher.BaseLimit, OnMoney);
            CommandSender.Send(new InventoryGet());
        }

        /// <summary>
        /// Fills the inventory with the items at the server's positions; the quick-use popup
        /// watches the items obtained from then on.
        /// </summary>
        private bool OnInventory(Command command)
        {
            InventoryGet_Re reply = command as InventoryGet_Re;
            received = reply.retcode == 0;
            if (!received)
            {
                requested = false;
                return false;
            }
            InventoryManager.Initialize(reply.capacity);
            InventoryManager.Clear();
            foreach (GInventory held in reply.items)
            {
                IvtrItem item = IvtrItem.Create(held.id, held.count, held.create_date, held.expire_date, null);
                if (item != null)
                {
                    InventoryManager.PlaceItem(held.pos, item);
                }
            }
            UIControllerProvider.GetItemQuickUseController();
            return false;
        }

        /// <summary>
        /// The item goes to its position, onto the stack there if there is one; one that is
        /// used as soon as it is obtained is used.
        /// </summary>
        private bool OnItemObtained(Command command)
        {
            ItemObstainNotify notify = command as ItemObstainNotify;
            IvtrItem item = IvtrItem.Create(notify.id, notify.count, notify.create_date, notify.expire_date, notify.content);
            if (item != null)
            {
                InventoryManager.PlaceItem(notify.pos, item);
                if (item.CheckAutoUse())
                {
                    InventoryManager.GetItemAt(notify.pos).Use();
                }
            }
            return false;
        }

        private bool OnItemUsed(Command command)
        {
            ItemUseNotify notify = command as ItemUseNotify;
            IvtrItem item = InventoryManager.GetItemAt(notify.pos);
            if (item != null)
            {
                InventoryManager.SetItemCount(notify.pos, item.Count - notify.count);
            }
            return false;
        }

        private bool OnItemExpired(Command command)
        {
            ItemExpireNotify notify = command as ItemExpireNotify;
            IvtrItem item = InventoryManager.GetItemAt(notify.pos);
            if (item != null)
            {
                item.Expire();
                InventoryManager.SetItemCount(notify.pos, item.Count);
            }
            return false;
        }

        private bool OnEnlarged(Command command)
        {
            InventoryEnlarge_Re reply = command as InventoryEnlarge_Re;
            if (reply.retcode != 0)
            {
                MessageBoxService.ShowError(reply.retcode);
                return false;
            }
            InventoryManager.ResizeWithOffset(reply.new_capacity);
            return false;
        }

        /// <summary>
        /// A sale's items leave and its money comes through the notices; a refusal shows the
        /// server's error.
        /// </summary>
        private bool OnSold(Command command)
        {
            int retcode = command is ItemSell_Re ? ((ItemSell_Re)command).retcode : ((ItemMultiSell_Re)command).retcode;
            if (retcode != 0)
            {
                MessageBoxService.ShowError(retcode);
            }
            return false;
        }

        private bool OnRenewed(Command command)
        {
            ItemRecharge_Re reply = command as ItemRecharge_Re;
            IvtrItem item = InventoryManager.GetItemAt(reply.pos);
            if (reply.retcode != 0)
            {
                MessageBoxService.ShowError(reply.retcode);
            }
            else if (item != null)
            {
                item.ExpireDate = reply.expire_date;
                InventoryManager.SetItemCount(reply.pos, item.Count);
            }
            return false;
        }

        /// <summary>
        /// Tells what the gift bag held; its items come through the obtain notices.
        /// </summary>
        private bool OnGiftBagOpened(Command command)
        {
            ItemGiftBagOpenNotify notify = command as ItemGiftBagOpenNotify;
            List<string> gifts = new List<string>();
            foreach (GPair pair in notify.obtain_items)
            {
                IvtrItemTemplate gift = Template.GetValue(pair.key) as IvtrItemTemplate;
                gifts.Add((gift == null ? pair.key.ToString() : gift.name) + " x" + pair.value);
            }
            MessageBoxService.Show(string.Join(", ", gifts.ToArray()));
            return false;
        }

        private bool OnMoney(Command command)
        {
            LocalPlayer player = LocalPlayer.GetInstance();
            if (command is MoneyNotify)
            {
                player.SetMoneyGameCoin(((MoneyNotify)command).money);
            }
            else if (command is CashNotify)
            {
                player.SetMoneyR(((CashNotify)command).cash);
            }
            else
            {
                player.SetMoneyBinding(((BindCashNotify)command).bindcash);
            }
            UIEventHub.Instance.Dispatch();
            return false;
        }
    }
}
