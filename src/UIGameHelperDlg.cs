using UnityEngine;

/// <summary>
/// The help dialog of the help screen ("dialog_help"): its close button hides the screen.
/// </summary>
public class UIGameHelperDlg : MBDlgBase
{
    protected override void OnPostInit()
    {
        GameObject close = GetDlgItem("Button_close");
        if (close != null)
        {
            UIEventListener.Get(close).onClick += delegate(GameObject go) { NGUITools.SetActive(Root.gameObject, false); };
        }
    }
}
