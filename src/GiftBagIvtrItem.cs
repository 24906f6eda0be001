/*
 * Gift bag item whose behaviour on use depends on its template's element type. Ordinary and other
 * non-select bags send an ItemUse at once, while select bags first need a gift chosen through the
 * gift-bag UI. CheckAutoUse tells whether an ordinary bag may open itself for the local player.
 */
using System;
using Metadata;
using LANRAREL;
using LANRAREL.Common;
using Data;
using UnityEngine;
using App.Avatars;
using Chat;

class GiftBagIvtrItem : IvtrItem
{
    GiftBagTemplate _template = null;
    UIAtlas _loadingAtlas = null;
    string _loadingSpriteName = null;

    public int SelectGiftID { get; set; }

    public GiftBagIvtrItem(GiftBagTemplate template, int createDate, int expireDate, Octets data) : base(template, createDate, expireDate, data)
    {
        Capacity = 1;
        Type = template.element_type;
        _template = template;
        SelectGiftID = -1;
    }

    public override void Use()
    {
        if (Type != ItemType.IT_GIFT_BAG_SELECT)
        {
            ItemUse msg = new ItemUse();
            msg.pos = PosInInventory;
            // An ordinary bag is used for its whole stack count; other non-select types are used
            // one at a time.
            if (Type == ItemType.IT_GIFT_BAG_ORDINARY)
                msg.count = Count;
            else
                msg.count = 1;

            CommandSender.Send(msg);
        }

        else if (SelectGiftID >= 0)
        {
            Debug.Log("Select Gift " + SelectGiftID);
            CommandSender.Send(new ItemUse() { pos = PosInInventory, reserved1 = SelectGiftID, count = 1 });
            // Reset to -1 so the next use of a select bag opens the chooser again.
            SelectGiftID = -1;
        }
        else
        {
            GiftBagUIController ctrl = UIControllerManager.GetUIController<GiftBagUIController>("UIGiftbagController");
            ctrl.Open(this.PosInInventory);
        }
    }

    public override bool CheckAutoUse()
    {
        // Returns true only when every test passes: ordinary type, nonzero auto_use, gender Both
        // or equal to the player's, and open_level at or below the player's level.
        if (_template.element_type == ItemType.IT_GIFT_BAG_ORDINARY && _template.auto_use != 0)
        {
            if (_template.gender == Gender.Both || _template.gender == LocalPlayer.GetInstance().GetGender())
            {
                if (_template.open_level <= LocalPlayer.GetInstance().GetPlayerLevel())
                    return true;
            }
        }

        return false;
    }
}
