/// <summary>
/// Root of the level-up hint's screen: it makes the hint's dialog, so that the dialog binds itself to
/// its controller.
/// </summary>
public class UILevelupRoot : MBRootBase
{
    protected override void OnPreInit()
    {
        CreateDialog<UILevelupDlg>("dialog_levelup");
    }
}
