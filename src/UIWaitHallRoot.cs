using UnityEngine;

/// <summary>
/// Root of the wait hall's screen (level "UIWaitHallRoot"), which WaitHallController shows and
/// hides as a whole; its hall dialog is created here.
/// </summary>
public class UIWaitHallRoot : MBRootBase
{
    protected override void OnPreInit()
    {
        CreateDialog<MBDlgBase>("dialog_hall");
    }
}
