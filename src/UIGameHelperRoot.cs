/*
 * In its pre-init step, creates a UIGameHelperDlg named "dialog_help".
 */
using UnityEngine;

public class UIGameHelperRoot : MBRootBase
{
    protected override void OnPreInit()
    {
        CreateDialog<UIGameHelperDlg>("dialog_help");
    }
}
