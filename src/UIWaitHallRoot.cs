using UnityEngine;

/// <summary>
/// Root of the wait hall's screen (level "UIWaitHallRoot"), which WaitHallController shows and
/// hides as a whole; its hall dialog and the room info dialog are created here.
/// </summary>
public class UIWaitHallRoot : MBRootBase
{
    protected override void OnPreInit()
    {
        CreateDialog<UIWaitHallDlg>("dialog_hall");
        CreateDialog<Framework.UIRoomInfoDlg>("dialog_roomInfo");
    }
}
