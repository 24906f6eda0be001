/// <summary>
/// The spectator list of the waiting room ("dialog_spectatorList"). Its controls are bound by the level; the root only creates it.
/// </summary>
public class UIWaitingRoomLookerList : MBDlgBase
{
}
