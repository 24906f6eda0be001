using System;

/// <summary>
/// Root of the shop's dialog levels, the quick purchase (UIFastBuyDlg) and the gift (UIGiveDlg):
/// it makes the dialog that its level holds, so that the dialog's Init runs.
/// </summary>
public class UIShopDlgRoot : MBRootBase
{
    private static readonly string[] DialogNames = { "dialog_fastbuy", "dialog_give" };
    private static readonly Type[] DialogTypes = { typeof(UIFastBuyDlg), typeof(UIGiveDlg) };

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
}
