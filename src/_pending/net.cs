// Placeholders of the net area: each is replaced by its real class and then deleted from this file.
public class ActivityGetList {}
public class ClubTitle {}
namespace LANRAREL { public class FactionAbdicate {} }
namespace LANRAREL { public class FactionAnnounce {} }
namespace LANRAREL { public class FactionApply {} }
namespace LANRAREL { public class FactionAppoint {} }
namespace LANRAREL { public class FactionCreate {} }
namespace LANRAREL { public class FactionDismiss {} }
namespace LANRAREL { public class FactionEx {} }
namespace LANRAREL { public class FactionExpel {} }
namespace LANRAREL { public class FactionInfo {} }
namespace LANRAREL { public class FactionInvite {} }
namespace LANRAREL { public class FactionLeave {} }
namespace LANRAREL { public class FactionList {} }
namespace LANRAREL { public class FactionModifyName {} }
namespace LANRAREL { public class FactionModifyTitleName {} }
namespace LANRAREL { public class FactionQuery {} }
namespace LANRAREL { public class FactionRecommend {} }
namespace LANRAREL { public class FactionSignIn {} }
namespace LANRAREL { public class FactionTopRankAward {} }
namespace LANRAREL { public class FactionUpgrade {} }
namespace LANRAREL.Rpcdata { public class GFactionOfficerTitle {} }
namespace LANRAREL.Rpcdata { public class GRoleInfo {} }
namespace LANRAREL { public class GetAllDanceScoreRecord {} }
namespace LANRAREL { public class GetDanceScoreRecord {} }
namespace LANRAREL { public class GetFactionFormerName {} }
public class GetRoomBriefInfo {}
public class GetRoomBriefInfo_Re {}
namespace LANRAREL { public class GetRoomIDByLogicID {} }
namespace LANRAREL { public class GetRoomList {} }
namespace LANRAREL { public class GetRoomLogicIDByID {} }
namespace LANRAREL { public class GetServerMusicTopDancers {} }
namespace LANRAREL { public class InvationAck {} }
namespace LANRAREL { public class InvationPost {} }
public class InvitationType {}
namespace LANRAREL { public class InviteRoleList {} }
namespace LANRAREL.Rpcdata { public class Mail {} }
namespace LANRAREL { public class MessagePostChat {} }
namespace LANRAREL { public class MessagePostFaction {} }
namespace LANRAREL { public class MessagePostHugeSpeaker {} }
namespace LANRAREL { public class MessagePostRoom {} }
namespace LANRAREL { public class MessagePostSmallSpeaker {} }
namespace LANRAREL.Rpcdata { public class PlayerBriefInfo {} }
namespace LANRAREL { public class RandomRoleName {} }
namespace LANRAREL { public class RingAbandon {} }
namespace LANRAREL { public class RingActivate {} }
namespace LANRAREL { public class RingKeep {} }
namespace LANRAREL { public class RingUpgrade {} }
namespace LANRAREL { public class RoleFactionEx {} }
namespace LANRAREL { public class RoomInvite {} }
public class RoomRoleBriefInfo {}
public class RoomRuleFilter {}
public class SpeakerType {}
namespace LANRAREL { public class StageSelect {} }
public class TextFilter {}
public class WebTouchGetReward {}
public class WebTouchRewardNotify {}
