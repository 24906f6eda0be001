using System.Collections.Generic;
using Chat;
using Metadata;
using UnityEngine;

/// <summary>
/// The batch sale dialog: it shows how many items of the bag pass the seller's filter and how
/// many pieces they hold, and confirming sells them all, each slot with its whole count.
/// </summary>
public class UIItemSelectDlg : MBDlgBase
{
    private ItemSelectController _controller;
    private UILabel _labelItems;
    private UILabel _labelPieces;
    private List<IvtrItem> _items = new List<IvtrItem>();

    protected override void OnPostInit()
    {
        _controller = UIControllerManager.GetUIController<ItemSelectController>("UIItemSelectController");
        _controller.SetSelectDlg(this);

        _labelItems = GetDlgItem<UILabel>("Label_items");
        _labelPieces = GetDlgItem<UILabel>("Label_pieces");

        GetEventHandler("Button_confirm").onClick = delegate(GameObject go) { OnConfirm(); };
        GetEventHandler("Button_cancel").onClick = delegate(GameObject go) { Show(false); };
        EventDialogShow = delegate(MBDlgBase dlg) { RefreshItems(); };
        ClickModalPanelToClose = true;
    }

    private void RefreshItems()
    {
        // Every category, every subcategory.
        _items = _controller.GetItems(0, 255, SortRule.Available);
        int pieces = 0;
        foreach (IvtrItem item in _items)
        {
            pieces += item.Count;
        }
        _labelItems.text = _items.Count.ToString();
        _labelPieces.text = pieces.ToString();
    }

    private void OnConfirm()
    {
        Dictionary<int, int> itemList = new Dictionary<int, int>();
        foreach (IvtrItem item in _items)
        {
            itemList[item.PosInInventory] = item.Count;
        }
        _controller.Submit(itemList);
        Show(false);
    }
}
