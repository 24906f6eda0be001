using Chat;
using Data;

/// <summary>
/// Root of the navigation page: its one dialog goes to the navigation page controller.
/// </summary>
public class UINavigationPageRoot : MBRootBase
{
    private MBDlgBase _dialog;

    protected override void OnPreInit()
    {
        _dialog = CreateDialog<MBDlgBase>("dialog_navigationPage").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        UIControllerProvider.GetNavigationPageController().SetDialog(_dialog);
    }
}
