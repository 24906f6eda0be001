using UnityEngine;

/// <summary>
/// Root of the friend picker's screen (level "UIInviteRoot") that InviteController opens: its picker
/// dialog is created here, and its close button hides the screen.
/// </summary>
public class UIInviteRoot : MBRootBase
{
    private MBDlgBase _dlgInvite;

    protected override void OnPreInit()
    {
        GameObject dlgObj = CreateDialog<MBDlgBase>("dialog_invite");
        if (dlgObj != null)
        {
            _dlgInvite = dlgObj.GetComponent<MBDlgBase>();
        }
    }

    protected override void OnPostInit()
    {
        if (_dlgInvite == null)
        {
            return;
        }
        GameObject close = _dlgInvite.GetDlgItem("Button_close");
        if (close != null)
        {
            UIEventListener.Get(close).onClick += delegate(GameObject go) { NGUITools.SetActive(gameObject, false); };
        }
    }
}
