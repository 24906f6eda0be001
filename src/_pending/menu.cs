// Placeholders of the menu area: each is replaced by its real class and then deleted from this file.
public class ApiManager {}
public class ChapterController : Data.UIControllerBase { public ChapterController(string n):base(n){} public ChapterController():base(""){} }
public class ChooseMusicController : Data.UIControllerBase { public ChooseMusicController(string n):base(n){} public ChooseMusicController():base(""){} }
public class ClubMainController : Data.UIControllerBase { public ClubMainController(string n):base(n){} public ClubMainController():base(""){} }
public class CoupleController : Data.UIControllerBase { public CoupleController(string n):base(n){} public CoupleController():base(""){} }
public class CoveredSelectController : Data.UIControllerBase { public CoveredSelectController(string n):base(n){} public CoveredSelectController():base(""){} }
public class CreateDanceSceneController : Data.UIControllerBase { public CreateDanceSceneController(string n):base(n){} public CreateDanceSceneController():base(""){} }
public class FriendCenterController : Data.UIControllerBase { public FriendCenterController(string n):base(n){} public FriendCenterController():base(""){} }
public class GameHelperController : Data.UIControllerBase { public GameHelperController(string n):base(n){} public GameHelperController():base(""){} }
public class PlayerGuideController : Data.UIControllerBase { public PlayerGuideController(string n):base(n){} public PlayerGuideController():base(""){} }
public class SessionManager {}
public class StarTutorialController : Data.UIControllerBase { public StarTutorialController(string n):base(n){} public StarTutorialController():base(""){} }
public class SysNotificationController : Data.UIControllerBase { public SysNotificationController(string n):base(n){} public SysNotificationController():base(""){} }
public class SystemSettingController : Data.UIControllerBase { public SystemSettingController(string n):base(n){} public SystemSettingController():base(""){} }
public class UIBugFeedBackRoot : MBRootBase {}
public class UILeftMessageIconDlg : MBDlgBase {}
public class UIMainMenuRoot : MBRootBase {}
public class UINavigationPageRoot : MBRootBase {}
public class ActivityAdBoardController : Data.UIControllerBase { public ActivityAdBoardController(string n):base(n){} public ActivityAdBoardController():base(""){} }
public class ActivityMainController : Data.UIControllerBase { public ActivityMainController(string n):base(n){} public ActivityMainController():base(""){} }
namespace Inventory { public class CareerProgress {} }
namespace Inventory { public class RefreshEvents {} }
public class StartServerActivityController : Data.UIControllerBase { public StartServerActivityController(string n):base(n){} public StartServerActivityController():base(""){} }
public class TaskController : Data.UIControllerBase { public TaskController(string n):base(n){} public TaskController():base(""){} }
public class UILivenessRoot : MBRootBase {}
public class UIRankRoot : MBRootBase {}
public class UU { public enum RankKind{g} }
public class ooo {}
public class ppp {}
public class sss {}
public class ttt {}
public class uuu {}
public class vvv {}
