using System;
using Chat;
using Data;

/// <summary>
/// Root of the item bag screens: it makes the dialogs that its level holds (the bag, the renewal,
/// the batch sale and the use count) and tells the bag's controller while it is there.
/// </summary>
public class UIItemBagRoot : MBRootBase
{
    private static readonly string[] DialogNames = { "dialog_itembag", "dialog_renew", "dialog_itemselect", "dialog_itemuse" };
    private static readonly Type[] DialogTypes = { typeof(UIDlgItemBag), typeof(UIItemRenewDlg), typeof(UIItemSelectDlg), typeof(UIDlgItemUse) };

    protected override void OnPreInit()
    {
        for (int i = 0; i < DialogNames.Length; i++)
        {
            if (transform.Find(DialogNames[i]) != null)
            {
                CreateDialog(DialogNames[i], DialogTypes[i]);
            }
        }
    }

    protected override void OnPostInit()
    {
        UIControllerProvider.GetItemBagController().SetItemBagRoot(this);
    }

    void OnDestroy()
    {
        UIControllerProvider.GetItemBagController().SetItemBagRoot(null);
    }
}
