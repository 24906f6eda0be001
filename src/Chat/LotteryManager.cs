using System.Collections;
using App;
using Chat;
using Data;
using Inventory;
using LANRAREL;

/// <summary>
/// Keeps the lottery that is being played and hands it the prize the server draws for it.
/// </summary>
public static class LotteryManager
{
    private static LotteryItemBase _current;

    public static void SetCurrent(LotteryItemBase lottery)
    {
        _current = lottery;
        // A registration under the same tag replaces the earlier one.
        MessageDispatcher.AddCommandHandler("LotteryManager", ItemLotteryOpenNotify.COMMAND_TYPE, MessageDispatcher.MediumLimit, OnLotteryOpen);
    }

    public static LotteryItemBase GetCurrent()
    {
        return _current;
    }

    /// <summary>
    /// The backpack positions of the items of that id, newest first.
    /// </summary>
    public static ArrayList GetItemPositions(int id)
    {
        ArrayList positions = new ArrayList();
        foreach (IvtrItem item in InventoryManager.GetBackpackItemsByID(id))
        {
            positions.Add(item.PosInInventory);
        }
        return positions;
    }

    /// <summary>
    /// The words that describe the awards of the lottery of that id.
    /// </summary>
    public static string GetAwardDescription(int id)
    {
        return WordsManager.GetInstance().GetString(id);
    }

    /// <summary>
    /// The slot drawn for an opened lottery goes to the lottery being played when it is that one.
    /// </summary>
    private static bool OnLotteryOpen(Command command)
    {
        ItemLotteryOpenNotify notify = command as ItemLotteryOpenNotify;
        if (_current != null && _current.GetTemplate() != null && notify.id == _current.GetTemplate().id)
        {
            _current.OnNumberUpdated(notify.slot);
        }
        return false;
    }
}
