/// <summary>
/// Root of the side panel's level (root object "UILeftMessageIconDlg"): it makes the panel's dialog.
/// </summary>
public class UILeftMessageIconRoot : MBRootBase
{
    protected override void OnPreInit()
    {
        CreateDialog<UILeftMessageIconDlg>("dialog_message");
    }
}
