// Placeholders of the login area: each is replaced by its real class and then deleted from this file.
public class ChartConfig {}
namespace Chat { public class ChatManager {} }
public class CommunicationManager {}
public class ConfigRoot {}
public class ELogin {}
public class FlowTracker {}
public class ForumManager {}
public class MBDialogLoginMenu : MBDlgBase {}
public class MBDialogServerSelList : MBDlgBase {}
public class MBLoadingUIRoot {}
public class MBLogin : MBDlgBase {}
public class PlayerPrefs {}
public class PlayerState {}
namespace Inventory { public class PlayerStorage {} }
namespace Data { public class RoomCache {} }
public class ServerList {}
public class ServerManager {}
public class StartPageUI {}
namespace Inventory { public class UserDataGenerator {} }
public class VolumeSettings {}
namespace GM.UI { class _Placeholder{} }
