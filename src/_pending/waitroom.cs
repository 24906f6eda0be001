// Placeholders of the waitroom area: each is replaced by its real class and then deleted from this file.
public class SpectateSwitcher {}
public class PlayerSelector {}
public class UIWaitingRoomChapterInfoDlg : MBDlgBase{}
public class UIWaitingRoomChooseTeam : MBDlgBase{}
public class UIWaitingRoomMeetingDlg : MBDlgBase{}
public class UIWaitingRoomLookerList : MBDlgBase {}
public class UIWaitingRoomPlayerList : MBDlgBase {}
namespace LANRAREL.Rpcdata { public class Buff {} }
public class BuffItem {}
public class SpawnLocation {}
public class UIWaitHallRoot : MBRootBase {}
public class UIInviteRoot : MBRootBase {}
public class UIGameHelperDlg : MBDlgBase {}
public class ExtendedTransform {}
namespace UnityEngine { public class Collision {} }
