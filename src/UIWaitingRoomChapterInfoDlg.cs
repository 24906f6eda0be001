using UnityEngine;

/// <summary>
/// The level info of the waiting room's challenge: shown beside the widget it is anchored to (the
/// energy sprite of the challenge start dialog), hidden with Show(false).
/// </summary>
public class UIWaitingRoomChapterInfoDlg : MBDlgBase
{
    /// <summary>
    /// Shows the dialog at the anchor's place; without an anchor it shows where it stands.
    /// </summary>
    public void ShowUp(GameObject anchor)
    {
        if (anchor != null)
        {
            Vector3 position = transform.position;
            position.x = anchor.transform.position.x;
            position.y = anchor.transform.position.y;
            transform.position = position;
        }
        Show(true);
    }
}
