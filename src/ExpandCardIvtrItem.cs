/*
 * Expansion card item: using it shows a message with SlotCount, and its cancel handler requests a
 * backpack of the current size plus SlotCount slots; expiry does nothing.
 */
using System;
using LANRAREL;
using LANRAREL.Common;
using Metadata;
using Data;
using Chat;
using Inventory;
using UnityEngine;

using App.Avatars;

internal class ExpandCardIvtrItem : IvtrItem
{
    public MoneyType MoneyType { get; private set; }
    public int Cash { get; private set; }

    public int SlotCount { get; private set; }

    public ExpandCardIvtrItem(IvtrItemTemplate tmp, int createDate, int expireDate, Octets data)
        : base(tmp, createDate, expireDate, data)
    {
        SlotCount = 1;
        Type = ItemType.IT_EXPANDCARD;
    }

    public override void Use()
    {
        ItemBagConfig cfg = Config.Item<ItemBagConfig>();
        string content = string.Format(cfg.will_use_expand_card, SlotCount);
        var src = MessageBoxService.Show(content, Popup.PopupStyle.Info, true);
        src.onCancel = (x) =>
        {
            // GetCapacity includes the BackpackOffset slots, so they are taken off first: with
            // capacity 53, 53 - 13 + 1 = 41 is sent as the new capacity.
            int total = InventoryManager.GetCapacity() - InventoryManager.BackpackOffset + SlotCount;
            CommandSender.Send(new InventoryEnlarge() { new_capacity = total });
        };
    }

    public override void Expire()
    {
        // Nothing todo
    }
}
