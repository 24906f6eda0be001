// Placeholders of the shop area: each is replaced by its real class and then deleted from this file.
public class AdormentShopItem {}
namespace App.Avatars { public class AsyncLoader{} }
public class EquipShopItem {}
public class PictureItem {}
namespace Inventory { public class RechargeActivity {} }
namespace Inventory { public class RechargeRequest {} }
public class Shop {}
public class ShopCart {}
public class ShopItem {}
namespace Inventory { public class ShopUtility {} }
public class UIEventHub {}
public class UIFastBuyDlg : MBDlgBase {}
public class UIGiveDlg : MBDlgBase {}
public class UIRechargeRoot : MBRootBase {}
public class UIShopRoot : MBRootBase {}
public class UIShoppingCartRoot : MBRootBase {}
public class InviteController : Data.UIControllerBase { public InviteController(string n):base(n){} public InviteController():base(""){} }
