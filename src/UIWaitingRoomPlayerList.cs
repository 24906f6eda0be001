/// <summary>
/// The player list of the waiting room ("dialog_playerlist"). Its controls are bound by the level; the root only creates it.
/// </summary>
public class UIWaitingRoomPlayerList : MBDlgBase
{
}
