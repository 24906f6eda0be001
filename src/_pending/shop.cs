// Placeholders of the shop area: each is replaced by its real class and then deleted from this file.
namespace Inventory { public class RechargeActivity {} }
namespace Inventory { public class RechargeRequest {} }
namespace Inventory { public class ShopUtility {} }
public class UIFastBuyDlg : MBDlgBase {}
public class UIGiveDlg : MBDlgBase {}
public class UIRechargeRoot : MBRootBase {}
public class UIShopRoot : MBRootBase {}
public class UIShoppingCartRoot : MBRootBase {}
public class InviteController : Data.UIControllerBase { public InviteController(string n):base(n){} public InviteController():base(""){} }
