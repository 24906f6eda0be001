using Chat;
using Data;
using UnityEngine;

/// <summary>
/// The item bag dialog: the list of item rows, the category tabs, the player's three balances, a
/// button that opens the batch sale, and the context menu of the item clicked in the list. Hiding
/// the dialog closes the bag.
/// </summary>
public class UIDlgItemBag : MBDlgBase
{
    private UILabel _labelMoneyR;
    private UILabel _labelMoneyBinding;
    private UILabel _labelMoneyGameCoin;
    private GameObject _contextMenu;
    private UILabel _labelContextName;
    private GameObject _buttonUse;
    private GameObject _buttonSell;
    private GameObject _buttonRenew;

    protected override void OnPostInit()
    {
        ItemBagController controller = UIControllerProvider.GetItemBagController();
        controller.SetItemBagDlg(this);
        controller.InitItemList(GetDlgItem<UIListView>("List_item"));
        controller.InitCategoryList(GetDlgItem<UIListView>("List_category"));

        _labelMoneyR = GetDlgItem<UILabel>("Label_moneyR");
        _labelMoneyBinding = GetDlgItem<UILabel>("Label_moneyBinding");
        _labelMoneyGameCoin = GetDlgItem<UILabel>("Label_moneyGameCoin");
        _contextMenu = GetDlgItem("Menu_context");
        _labelContextName = GetDlgItem<UILabel>("Label_contextName");
        _buttonUse = GetDlgItem("Button_use");
        _buttonSell = GetDlgItem("Button_sell");
        _buttonRenew = GetDlgItem("Button_renew");
        NGUITools.SetActive(_contextMenu, false);

        GetEventHandler("Button_close").onClick = delegate(GameObject go) { Show(false); };
        GetEventHandler("Button_batchSell").onClick = delegate(GameObject go) { controller.ShowItemSelect(); };
        GetEventHandler("Button_use").onClick = delegate(GameObject go) { ContextMenu().Use(); };
        GetEventHandler("Button_sell").onClick = delegate(GameObject go) { ContextMenu().Sell(); };
        GetEventHandler("Button_renew").onClick = delegate(GameObject go) { ContextMenu().Renew(); };
        EventDialogHide = delegate(MBDlgBase dlg)
        {
            HideContextMenu();
            controller.CloseBag();
        };
    }

    public void RefreshMoney(int moneyR, int moneyBinding, int moneyGameCoin)
    {
        _labelMoneyR.text = moneyR.ToString();
        _labelMoneyBinding.text = moneyBinding.ToString();
        _labelMoneyGameCoin.text = moneyGameCoin.ToString();
    }

    /// <summary>
    /// Shows the context menu of an item with the actions it allows.
    /// </summary>
    public void ShowContextMenu(string itemName, bool canUse, bool canSell, bool canRenew)
    {
        _labelContextName.text = itemName;
        NGUITools.SetActive(_buttonUse, canUse);
        NGUITools.SetActive(_buttonSell, canSell);
        NGUITools.SetActive(_buttonRenew, canRenew);
        NGUITools.SetActive(_contextMenu, true);
    }

    /// <summary>
    /// Closes the context menu with its actions, which stand beside it in the dialog.
    /// </summary>
    public void HideContextMenu()
    {
        NGUITools.SetActive(_contextMenu, false);
        NGUITools.SetActive(_buttonUse, false);
        NGUITools.SetActive(_buttonSell, false);
        NGUITools.SetActive(_buttonRenew, false);
    }

    private static ItemContextMenuController ContextMenu()
    {
        return UIControllerManager.GetUIController<ItemContextMenuController>("UIItemBagContextMenuController");
    }
}
