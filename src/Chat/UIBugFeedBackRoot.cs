using App;
using UnityEngine;

/// <summary>
/// Root of the bug feedback screen: a dialog where the player types a report.
/// </summary>
public class UIBugFeedBackRoot : MBRootBase
{
    private MBDlgBase _dialog;

    protected override void OnPreInit()
    {
        _dialog = CreateDialog<MBDlgBase>("dialog_bugFeedBack").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _dialog.GetEventHandler("Button_close").onClick = delegate(GameObject go) { _dialog.Show(false); };
    }

    /// <summary>
    /// Loads the screen when needed and shows its dialog.
    /// </summary>
    public static void ShowUp()
    {
        UIComponentLoader.GetInstance().Load(typeof(UIBugFeedBackRoot), delegate(Component component)
        {
            ((UIBugFeedBackRoot)component)._dialog.Show(true);
        });
    }
}
