// Placeholders of the bag area: each is replaced by its real class and then deleted from this file.
public class CategoryListItem {}
public class GiftBagUIController : Data.UIControllerBase { public GiftBagUIController(string n):base(n){} public GiftBagUIController():base(""){} }
public class InventoryCategoryListItemUI {}
public class ItemBagListItemUI {}
public class ItemContextMenuController : Data.UIControllerBase { public ItemContextMenuController(string n):base(n){} public ItemContextMenuController():base(""){} }
public class ItemRow {}
public class ItemRowProxy {}
public class ItemSlot {}
namespace App.Avatars { public class RenewRecord{} }
public class SortRule {}
public class UIDlgItemBag {}
public class UIItemBagRoot : MBRootBase {}
public class UIItemQuickUseRoot : MBRootBase {}
public class UIItemRenewDlg : MBDlgBase {}
public class UIItemSelectDlg : MBDlgBase {}
