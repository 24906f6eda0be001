/// <summary>
/// Root of the scene hint's screen: it makes the hint's dialog, so that the dialog binds itself to its
/// controller.
/// </summary>
public class UIItemHintRoot : MBRootBase
{
    protected override void OnPreInit()
    {
        CreateDialog<UIItemHintDlg>("dialog_itemhint");
    }
}
