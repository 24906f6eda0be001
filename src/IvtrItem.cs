using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;
using Metadata;
using App.Avatars;
using Inventory;

/// <summary>
/// An item held in the inventory; the equipment, adornment and other items derive from it.
/// It is made from its template, the dates the server gives (seconds of server time, an expire
/// date of 0 never expires) and the item's own data.
/// </summary>
public class IvtrItem
{
    public IvtrItem(IvtrItemTemplate template, int createDate, int expireDate, Octets data)
    {
        BackupTemplate = template;
        CreateDate = createDate;
        ExpireDate = expireDate;
        Data = data;
        Type = template.element_type;
        // Ordinary items stack without a limit of their own; single-piece items set 1.
        Capacity = int.MaxValue;
        Count = 1;
        OtherUsedItems = new List<IvtrItem>();
        CanSell = template.can_sell;
        AllowBatchUse = template.allow_batch_use;
        SubCategory0 = template.sub_category0;
        SubCagegory1 = template.sub_category1;
    }

    /// <summary>
    /// The item of the kind its template names, from the server's values; null for an id no
    /// item template has. The server's permanent expire date, -1, is 0 here.
    /// </summary>
    public static IvtrItem Create(int id, int count, int createDate, int expireDate, Octets data)
    {
        IvtrItemTemplate template = Template.GetValue(id) as IvtrItemTemplate;
        if (template == null)
        {
            return null;
        }
        if (expireDate == -1)
        {
            expireDate = 0;
        }
        IvtrItem item;
        if (template is GiftBagTemplate)
        {
            item = new GiftBagIvtrItem((GiftBagTemplate)template, createDate, expireDate, data);
        }
        else if (template is EquipmentTemplate)
        {
            item = new EquipIvtrItem((EquipmentTemplate)template, createDate, expireDate, data);
        }
        else if (template is FlyAdornmentTemplate)
        {
            item = new FlyAdornmentIvtrItem((FlyAdornmentTemplate)template, createDate, expireDate, data);
        }
        else if (template is LotteryTemplate)
        {
            item = new LotteryIvtrItem((LotteryTemplate)template, createDate, expireDate, data);
        }
        else if (template.element_type == ItemType.IT_EXPANDCARD)
        {
            item = new ExpandCardIvtrItem(template, createDate, expireDate, data);
        }
        else
        {
            item = new IvtrItem(template, createDate, expireDate, data);
        }
        item.Count = count;
        return item;
    }

    public IvtrItemTemplate BackupTemplate { get; private set; }

    public int ID
    {
        get { return BackupTemplate.id; }
    }

    public string Name
    {
        get { return BackupTemplate.name; }
    }

    public ItemType Type { get; protected set; }

    /// <summary>
    /// How many of the item one slot holds at most.
    /// </summary>
    public int Capacity { get; protected set; }

    public int Count { get; set; }

    public int PosInInventory { get; set; }

    /// <summary>
    /// The wear location of an item put on the character.
    /// </summary>
    public int Pos { get; set; }

    public int CreateDate { get; private set; }

    public int ExpireDate { get; set; }

    public Octets Data { get; private set; }

    /// <summary>
    /// True while the item is in use (worn).
    /// </summary>
    public bool Active { get; set; }

    public bool CanSell { get; set; }

    public bool AllowBatchUse { get; set; }

    public int SubCategory0 { get; set; }

    public int SubCagegory1 { get; set; }

    /// <summary>
    /// The items put on together with this one, taken off with it when it expires.
    /// </summary>
    public List<IvtrItem> OtherUsedItems { get; private set; }

    public bool OutOfDate
    {
        get { return ExpireDate != 0 && ExpireDate <= Game.Instance.CurrentTimeServer; }
    }

    /// <summary>
    /// Where the camera looks while the item is shown on the character, from its wear location.
    /// </summary>
    public int WatchLocation
    {
        get { return WearLocationCache.GetWatchPosition(Pos); }
    }

    public bool IsValidForSortRule(SortRule rule)
    {
        switch (rule)
        {
            case SortRule.Available:
                return !OutOfDate;
        }
        return false;
    }

    /// <summary>
    /// A copy holding the same values, apart from the live slot.
    /// </summary>
    public IvtrItem Clone()
    {
        IvtrItem item = (IvtrItem)MemberwiseClone();
        item.OtherUsedItems = new List<IvtrItem>(OtherUsedItems);
        return item;
    }

    /// <summary>
    /// Uses one of the item.
    /// </summary>
    public virtual void Use()
    {
        CommandSender.Send(new ItemUse() { pos = PosInInventory, count = 1 });
    }

    /// <summary>
    /// Called when the item runs out of date: it is no longer in use.
    /// </summary>
    public virtual void Expire()
    {
        Active = false;
    }

    /// <summary>
    /// Whether the item is used as soon as it is obtained.
    /// </summary>
    public virtual bool CheckAutoUse()
    {
        return false;
    }

    /// <summary>
    /// The price of renewing the item for the time slot; only items renewed by time cost money.
    /// </summary>
    public virtual int ComputeMoney(int timeslot)
    {
        return 0;
    }
}
