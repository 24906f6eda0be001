// Placeholders of the social area: each is replaced by its real class and then deleted from this file.
public class ChatChannel {}
public class ChatEventHub {}
public class FactionHugeSpeakerInviteContent {}
public class FanInfo {}
public class FanRefreshListener {}
namespace Inventory { public class FloatTextManager {} }
public class FriendDetail {}
public class FriendInfo { public class FriendListData{} }
public class FriendManager {}
public class FriendRefreshListener {}
public class GameHost {}
public class GameProxy {}
public class MessageRecvChat {}
public class MessageRecvFaction {}
public class MessageRecvHugeSpeaker {}
public class MessageRecvRoom {}
public class MessageRecvSystem {}
public class MessageRecvUnion {}
namespace Inventory { public class SystemNotifyManager {} }
public class UIChatRoot : MBRootBase {}
public class UIMailRoot : MBRootBase {}
public class UIPersonalInfoRoot : MBRootBase {}
public class UIPlayerMenuRoot : MBRootBase {}
public class UISocialRoot : MBRootBase {}
public class WWWForm {}
namespace SimpleJSON { class _Placeholder{} }
namespace ii { public class MessageBus{} }
namespace UI { class _Placeholder{} }
