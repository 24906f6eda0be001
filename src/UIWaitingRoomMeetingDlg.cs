/// <summary>
/// The meeting dialog of the waiting room ("dialog_meet"), shown over the room in meeting zones. Its controls are bound by the level; the root only creates it.
/// </summary>
public class UIWaitingRoomMeetingDlg : MBDlgBase
{
}
