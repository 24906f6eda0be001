/*
 * Runs a shop screen and its shopping cart. ShopController fills a category list and an item list
 * from Shop, filtered by category, sub id and an optional money type. It keeps a per-gender
 * ShopCart in step with the rows the user picks, and dresses a static preview actor with the
 * equipment and adornment items in that cart. ShoppingCartController rebuilds its own list from
 * the same ShopCart, totals the prices per currency and checks the player's funds and gender. It
 * then calls Buy on each item or passes them to the give controller. CartItem and CartListItem
 * load an item picture when a cart row comes into range and release it when the row leaves.
 * SetDialog and SetShopRoot must run before the shop opens, because most refresh paths do nothing
 * while shopRoot is null.
 */
#region
using System.Collections;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using Metadata;
using System.Linq;
using LANRAREL;
using LANRAREL.Rpcdata;
using LANRAREL.Common;
using App;
using App.Avatars;
using App.Transforms;
using Data;
#endregion

namespace Chat
{
    /// <summary>
    /// Controller registered under the name "UIShopController", which is how ShoppingCartController
    /// looks it up. Its view state (dialog, lists, labels) is wired once through SetDialog, and the
    /// selected category and gender persist between openings.
    /// </summary>
    public class ShopController : UIControllerBase
    {
        #region tab

        /// <summary>
        /// One category tab. An Id of -1 makes LoadShopItems use the whole shop, and a SubId of -1
        /// selects a first-level sub shop instead of a second-level one. The array initializer
        /// below sets no Source or ShopType, so those keep their default values.
        /// </summary>
        public class ShopCategory
        {
            public int Id;
            public int SubId;
            public SortRule Source;
            public ShopType ShopType;
            public string Label;
            /// <summary>
            /// Sprite names default to empty so a category built without them still has non-null
            /// strings.
            /// </summary>
            public string CheckmarkSprite = string.Empty;
            public string BackgroundSprite = string.Empty;
        }

        #endregion

        #region members

        private Character previewCharacter;

        // Shopping window
        private MBDlgBase shopDialog;

        /// <summary>
        /// Set through SetShopRoot. While it is null, RefreshCoinLabels, RefreshItems, ReloadItems,
        /// ClearCart and UpdateCartCount all return without touching the UI.
        /// </summary>
        private UIShopRoot shopRoot;

        private UIListView itemList;

        private UIListView categoryList;

        /// <summary>
        /// Row currently marked as selected. SelectCategory calls SetSelected(false) on it, so
        /// SetCategoryList or SyncCategorySelection must assign it before the first user click.
        /// </summary>
        private IRefreshable selectedCategoryItem;

        /// <summary>
        /// Always points at one element of categories. Rows are matched to it by reference, not by
        /// Id.
        /// </summary>
        private ShopCategory currentCategory;

        /// <summary>
        /// The index into this array is the tab id used by OpenTab, wrapped modulo the length of 8.
        /// For example, tabid 9 gives 9 % 8 = 1, which selects Id 1. Index 6 holds Id 7 and index 7
        /// holds Id 6, so a tab index and a category Id do not always match.
        /// </summary>
        ShopCategory[] categories = new ShopCategory[] { 
			new ShopCategory(){Id=-1,SubId=-1,CheckmarkSprite="common_checkbox_a02_checkmark_adorn08",BackgroundSprite="common_checkbox_a02_background_adorn08"},
			new ShopCategory(){Id=1,SubId=-1,CheckmarkSprite="common_checkbox_a02_checkmark_adorn03",BackgroundSprite="common_checkbox_a02_background_adorn03"},
			new ShopCategory(){Id=2,SubId=-1,CheckmarkSprite="common_checkbox_a02_checkmark_adorn01",BackgroundSprite="common_checkbox_a02_background_adorn01"},
			new ShopCategory(){Id=3,SubId=-1,CheckmarkSprite="common_checkbox_a02_checkmark_adorn02",BackgroundSprite="common_checkbox_a02_background_adorn02"},
			new ShopCategory(){Id=4,SubId=-1,CheckmarkSprite="common_checkbox_a02_checkmark_adorn05",BackgroundSprite="common_checkbox_a02_background_adorn05"},
			new ShopCategory(){Id=5,SubId=-1,CheckmarkSprite="common_checkbox_a02_checkmark_adorn04",BackgroundSprite="common_checkbox_a02_background_adorn04"},
			new ShopCategory(){Id=7,SubId=-1,CheckmarkSprite="common_checkbox_a02_checkmark_adorn07",BackgroundSprite="common_checkbox_a02_background_adorn07"},
			new ShopCategory(){Id=6,SubId=-1,CheckmarkSprite="common_checkbox_a02_checkmark_adorn06",BackgroundSprite="common_checkbox_a02_background_adorn06"}
		};

        /// <summary>
        /// The three coin labels are found by child name in SetDialog and written by
        /// RefreshCoinLabels.
        /// </summary>
        UILabel rGoldenLabel;

        UILabel rBlueLabel;

        UILabel gameCoinLabel;

        // Current gender 
        Gender gender = Gender.Female;

        // Current shop currency
        public MoneyType? MoneyFilter = null;

        #endregion

        #region static members

        /// <summary>
        /// Static, so the preview actor is shared by every ShopController and is reachable from
        /// static code such as CloseShop's GetActor call.
        /// </summary>
        static CharacterDisplay actor;

        // player, to record clothes states for cancelling shopping

        #endregion

        // This delegate defines shopItem filter
        public delegate bool ItemPredicate(ShopItemPreview item);

        /// <summary>
        /// Subscribes to UIEventHub so that coin labels follow money changes while this controller
        /// exists.
        /// </summary>
        public ShopController() : base("UIShopController") {
			UIEventHub.Instance.AddListener (new UIEventHub.UIEventHandler(this.OnMoneyChanged));
        }

        public void RefreshCoinLabels()
        {
            // Guarded by shopRoot, but the labels themselves come from SetDialog, so both must
            // have run before balances can be written.
            if (shopRoot != null)
            {
                rGoldenLabel.text = "" + LocalPlayer.GetInstance().GetMoneyR();
                rBlueLabel.text = "" + LocalPlayer.GetInstance().GetMoneyBinding();
                gameCoinLabel.text = "" + LocalPlayer.GetInstance().GetMoneyGameCoin();
            }
        }

        void OnMoneyChanged()
        {
            var world = GameWorld.GetWorldHost();
            // Money-change events only refresh the labels in the WaitRoom and RoleCreateRoom
            // worlds; in any other world they are ignored.
            if (world.GetWorldType() == WorldType.WaitRoom || world.GetWorldType() == WorldType.RoleCreateRoom)
            {
                RefreshCoinLabels();
            }
        }

        public override IEnumerator LoadView()
        {
            // Each LoadLevel coroutine is awaited before the next starts, so the two loads run
            // strictly in sequence.
            yield return Game.StartCoroutine(InterfaceBundle.LoadLevel("UIShopRoot", false));

            yield return Game.StartCoroutine(InterfaceBundle.LoadLevel("UIShopRoot"));
        }

        // control window

        public bool IsShowing()
        {
            // Returns false before SetDialog has been called.
            return shopDialog != null && shopDialog.IsShow();
        }

        public void SetDialog(MBDlgBase shopDlg)
        {
            shopDialog = shopDlg;

            // The labels are looked up under fixed sub-dialog and child names; renaming those
            // objects in the UI breaks these lookups.
            this.rGoldenLabel = shopDialog.GetDlgItem("subdialog_R_golden").transform.GetComponentNull<UILabel>("Label_coin_RGolden_value");
            this.rBlueLabel = shopDialog.GetDlgItem("subdialog_R_blue").transform.GetComponentNull<UILabel>("Label_coin_RBlue_value");
            this.gameCoinLabel = shopDialog.GetDlgItem("subdialog_G").transform.GetComponentNull<UILabel>("Label_coin_G_value");

            // Category rows are built before the item list is set. If currentCategory is still
            // null at this point, the first category becomes selected.
            SetCategoryList(shopDialog.GetDlgItem<UIListView>("list_category"));
            SetItemList(shopDlg.GetDlgItem<UIListView>("list_item"));
        }

        public void SetShopRoot(UIShopRoot root)
        {
            shopRoot = root;
        }

        public void Open(Gender gender)
        {
            // A tab id of -1 falls through to categories[0], the whole-shop category.
            OpenTab(gender, -1);
        }

        public void OpenTab(Gender gender, int tabid)
        {
            // While the local player is acting, only the popup's cancel callback stops the action
            // and opens the shop through OpenTabDirect. Otherwise this call returns without
            // opening anything.
            if (LocalPlayer.GetInstance().IsActing())
            {
                Popup popup = MessageBoxService.Show(Config.Item<ItemBagConfig>().stop_action_first, Popup.PopupStyle.Info);
                popup.onCancel = userdata =>
                {
                    LocalPlayer.GetInstance().StopAction(true, true);
                    OpenTabDirect(gender, tabid);
                };
                return;
            }
            // A non-negative tab wraps modulo the category count; any negative tab selects the
            // first category.
            if (tabid >= 0)
            {
                currentCategory = categories[tabid % categories.Length];
            }
            else
            {
                currentCategory = categories[0];
            }

            UIComponentLoader.GetInstance().Load(typeof(UIShopRoot), obj =>
            {
                shopDialog.Show(true);
                // Gender is stored before ReloadItems and UpdateCartCount, because LoadShopItems
                // and GetCart both read it to pick the gender's shop and cart.
                this.gender = gender;
                ReloadItems();

                RefreshCoinLabels();
                //消除一个道具无限X2的bug
                UpdateCartCount();
                ReloadActor(this.gender);
                shopRoot.SetShopGender(this.gender);

                // After loading the items and actor, the room is told the player is busy and the
                // category rows are highlighted to match currentCategory.
                SendRoomOperate(true);
                SyncCategorySelection();
                GlitterManager.GetInstance().Dispatch("OpenShop");
            });
        }
        /// <summary>
        /// Does the same as OpenTab but skips the acting check. It is reached from OpenTab's popup
        /// after StopAction, and both bodies need to change together.
        /// </summary>
        private void OpenTabDirect(Gender gender, int tabid)
        {
            if (tabid >= 0)
            {
                currentCategory = categories[tabid % categories.Length];
            }
            else
            {
                currentCategory = categories[0];
            }

            UIComponentLoader.GetInstance().Load(typeof(UIShopRoot), obj =>
            {
                shopDialog.Show(true);
                this.gender = gender;
                ReloadItems();

                RefreshCoinLabels();
                //消除一个道具无限X2的bug
                UpdateCartCount();
                ReloadActor(this.gender);
                shopRoot.SetShopGender(this.gender);

                SendRoomOperate(true);
                SyncCategorySelection();
                GlitterManager.GetInstance().Dispatch("OpenShop");
            });

        }
        public void SetVisible(bool bShow)
        {
            SetVisibleWithTab(bShow, -1);
        }

        /// <summary>
        /// Showing uses the local player's gender. Hiding only acts when the dialog is visible, and
        /// then runs CloseShop, which clears both carts.
        /// </summary>
        public void SetVisibleWithTab(bool bShow, int tabid)
        {
            if (bShow)
            {
                OpenTab(LocalPlayer.GetInstance().GetGender(), tabid);
            }
            else
            {
                if (IsShowing())
                {
                    shopDialog.Show(false);
                    CloseShop();
                }
            }
        }

        public static void SendRoomOperate(bool bDisable)
        {
            // Only has an effect in the WaitRoom world. It sends oper 17 when bDisable is true and
            // 18 when it is false, and mirrors the flag through SetIsPending. OpenTab passes true
            // and CloseShop passes false.
            if (GameWorld.GetWorldHost().GetWorldType() == WorldType.WaitRoom)
            {
                CommandSender.Send(new RoomOperate { oper = bDisable ? (sbyte)17 : (sbyte)18 });
                LocalPlayer.GetInstance().SetIsPending(bDisable);
            }
        }

        // update UI to show most recent picture when shopping item changed
        public void RefreshItems()
        {
            // Refreshes every row so that in-cart marks follow changes made elsewhere, such as
            // RemoveFromCart in the cart window.
            if (shopRoot != null)
            {
                UpdateCartCount();
                for (int i = 0; i < itemList.Length; i++)
                {
                    itemList[i].Refresh();
                }
            }
        }

        public void OpenRecharge()
        {
            RechargeController ll = UIControllerProvider.GetRechargeController();
            ll.Open();
        }

        public void SetMoneyFilter(MoneyType? check_type)
        {
            // Setting the same value again does not reload; a different value, including null,
            // rebuilds the item list.
            if (MoneyFilter != check_type)
            {
                MoneyFilter = check_type;
                ReloadItems();
            }
        }

        // determine whether the shop item exist in shopcart
        public bool IsInCart(ShopItem shopItem)
        {
            // Checks the current gender's cart only, comparing entries with ==.
            foreach (ShopItem shoppingitem in GetCart())
            {
                if (shoppingitem == shopItem)
                {
                    return true;
                }
            }
            return false;
        }

        void SetItemList(UIListView itemList)
        {
            this.itemList = itemList;
            // The list's rows are created from the "item_shopItem" prefab type and report back to
            // this controller.
            itemList.Controller = this;
            itemList.SetPrefabType<ShopItemListItemUI>("item_shopItem");
            itemList.DefaultItemType = "item_shopItem";
        }

        // initiate shop categories
        void SetCategoryList(UIListView reveived_dux)
        {
            categoryList = reveived_dux;
            categoryList.Controller = this;
            categoryList.SetPrefabType<ShopCategoryListItemUI>("item_category");
            categoryList.DefaultItemType = "item_category";
            // Clearing first lets this method run again, as SyncCategorySelection does, without
            // adding duplicate rows.
            categoryList.RemoveAll();

            for (int i = 0; i < categories.Length; i++)
            {
                categoryList.AddItem(new ItemSlotContext()
                {
                    ItemSlot = categories[i]
                });

                // Rows are added in array order, so categoryList[i] always corresponds to
                // categories[i].
                IRefreshable item = categoryList[i];
                // With no category chosen yet, the first row becomes selected and also sets
                // currentCategory.
                if (currentCategory == null && i == 0)
                {
                    item.SetSelected(true);
                    selectedCategoryItem = item;
                    currentCategory = categories[i];
                }
                else if (currentCategory != null && categories[i] == currentCategory)
                {
                    item.SetSelected(true);
                    selectedCategoryItem = item;
                }
            }
        }

        // list categories by subshop and filter functions
        private void ReloadItems()
        {
            if (shopRoot != null)
            {
                foreach (IRefreshable item in itemList)
                {
                    // Each old row's data is disposed before the rows are removed, so no preview
                    // outlives its row.
                    item.GetData().Dispose();
                }
                itemList.EndSpring(false);
                itemList.RemoveAll();

                if (currentCategory != null)
                {
                    // The parameter called tab receives SubId, and itemtype receives Source.
                    LoadShopItems(currentCategory.Id, currentCategory.SubId, currentCategory.ShopType, currentCategory.Source, itemList);

                    ListItemBinder.GetInstance().ClearGlitter(itemList);

                    // get checked
                    if (GetItemFilter() != null)
                    {
                        List<ShopItem> checkeds = new List<ShopItem>();
                        IRefreshable first_item = null;
                        foreach (IRefreshable item in itemList)
                        {
                            if ((item.GetData() is ShopItemPreview) && GetItemFilter()((item.GetData() as ShopItemPreview)))
                            {
                                // Each match overwrites first_item, so it ends up as the last
                                // matching row in list order.
                                first_item = item;
                                checkeds.Add((item.GetData() as ShopItemPreview).shopItem);
                            }
                        }
                        SetItemFilter(null);
                        if (first_item != null)
                        {
                            UnityEngine.Debug.LogError("Select Item " + first_item.GetId());
                            // The list selects that row after a delay of 3, taken by
                            // SetSelectItemDelay.
                            itemList.SetSelectItemDelay(3, first_item);
                        }

                        if (checkeds.Count > 0)
                            shopRoot.StartCoroutine(SelectItemsDelayed(checkeds));

                    }   // load item combo selection memory

                }

            }
        }

        IEnumerator SelectItemsDelayed(IEnumerable<ShopItem> items)
        {
            // Waits one frame, then keeps waiting until the list reports IsUpdated, so the rows
            // exist before they are looked up.
            yield return null;

            while (itemList.IsUpdated == false)
                yield return null;

            ShopItemRangeBehavior item_ui;
            IEnumerator<ShopItem> _items = items.GetEnumerator();
            if (_items.MoveNext())
            {
                do
                {
                    item_ui = itemList.Get(_items.Current) as ShopItemRangeBehavior;

                    // Clicks the rows in order, yielding a frame after each successful click. The
                    // loop stops at the first item with no ShopItemRangeBehavior row or whose
                    // ClickRow returns false.
                    if (item_ui != null && item_ui.ClickRow())
                    {
                        yield return null;
                    }
                    else
                        break;
                } while (_items.MoveNext());
            }

            // Whether or not every row was clicked, the list mask is hidden and the two pending
            // Game invokes are cancelled.
            if (shopRoot != null)
                shopRoot.ShowListMask(false);

            Game.Instance.CancelInvoke("MakeScreenMask");
            Game.Instance.CancelInvoke("ShowCameraEffectDialog");
        }

        /// <summary>
        /// A null filter passes every item. For example, a filter of RAll passes both RAll and
        /// RBinding items, while a filter of R passes only R items, so RAll items are not shown
        /// under R.
        /// </summary>
        bool PassesMoneyFilter(ShopItem item)
        {
            if (MoneyFilter == null)
            {
                return true;
            }

            // agregate ui
            if (MoneyFilter == MoneyType.RAll)
            {
                return item.MoneyType == MoneyType.RAll || item.MoneyType == MoneyType.RBinding;
            }

            // particular ui
            return item.MoneyType == MoneyFilter;
        }

        private void LoadShopItems(int category, int tab, ShopType shoptype, SortRule itemtype, UIListView list)
        {
            var shop = Shop.GetShop(shoptype, gender);
            IEnumerable<ShopItem> items = null;

            // Category -1 lists the whole shop. Otherwise a tab of -1 reads GetSubShop1, and any
            // other tab reads GetSubShop2 with both ids cast to uint.
            if (category == -1)
            {
                items = shop;
            }
            else if (tab == -1)
            {
                items = shop.GetSubShop1((uint)category, itemtype);
            }
            else
            {
                items = shop.GetSubShop2((uint)category, (uint)tab, itemtype);
            }

            // A null sub shop adds no rows. Every item that passes the money filter gets a new
            // ShopItemPreview row.
            if (items != null)
            {
                foreach (ShopItem item in items)
                {
                    if (PassesMoneyFilter(item))
                    {
                        list.AddItem<ShopItemRangeBehavior>(new ShopItemPreview(item));
                    }
                }
            }
        }

        private void SyncCategorySelection()
        {
            // An empty category list is rebuilt through SetCategoryList.
            if (categoryList.Length == 0)
            {
                if (categoryList != null)
                {
                    SetCategoryList(categoryList);
                }
            }
            else
            {
                // Marks the row whose slot is currentCategory, by reference, and unmarks all the
                // others, updating selectedCategoryItem as it goes.
                foreach (IRefreshable item in categoryList)
                {
                    if ((((item.GetData() as ItemSlotContext).ItemSlot) == currentCategory))
                    {
                        selectedCategoryItem = item;
                        if (!item.IsSelected())
                            item.SetSelected(true);
                    }
                    else if (item.IsSelected())
                    {
                        item.SetSelected(false);
                    }
                }
            }
        }

        public void SelectCategory(IRefreshable item)
        {
            // Clicking the category that is already selected does nothing.
            if (selectedCategoryItem != item)
            {
                selectedCategoryItem.SetSelected(false);
                selectedCategoryItem.Refresh();
                item.SetSelected(true);
                item.Refresh();

                currentCategory = ((ItemSlotContext)item.GetData()).ItemSlot;
                selectedCategoryItem = item;

                // The event name carries the category Id, for example "SwitchShopCategory3" for Id
                // 3.
                GlitterManager.GetInstance().Dispatch("SwitchShopCategory" + currentCategory.Id);

                ReloadItems();
            }
        }

        #region item sets

        // shopping cart
        public void OpenShoppingCart()
        {
            // An empty cart shows the no-item message. Otherwise the cart opens for this
            // controller's gender and the item rows are rebuilt.
            if (GetCart().Count > 0)
            {
                ShoppingCartController uIController = UIControllerProvider.GetShoppingCartController();
                uIController.ShowCart(true, GetGender());
                ReloadItems();
            }
            else
            {
                string arg_23_0 = Config.Item<ShopWords>().no_item_in_shopcart;
                MessageBoxService.Show(arg_23_0);
            }
        }

        //employ:: clear shopping cart
        public void ClearCart()
        {
            if (shopRoot != null)
            {
                // After the gender's cart is cleared, the button count is rewritten, every row is
                // refreshed, and the actor is reloaded in its default outfit, which drops the
                // tried-on items.
                GetCart().Clear();
                UILabel label;

                label = shopDialog.GetDlgItem("Button_quickStart").transform.Find("Label").GetComponent<UILabel>();
                string text = label.text;
                // Everything from the first "(" onward is cut off and replaced with the new count,
                // as UpdateCartCount does.
                int num = text.IndexOf("(");
                if (num != -1)
                {
                    text = text.Substring(0, num);
                }
                label.text = text + "(" + GetCart().Count + ")";

                foreach (IRefreshable item in itemList)
                {
                    item.Refresh();
                }

                ReloadActor(gender);
            }
        }

        // employ:: add item into shopcart
        public void SetItemSelected(ShopItem item, bool selected)
        {
            // A null item is ignored. Deselecting removes the item from the cart; selecting adds
            // it and dispatches "SelectShopItem" followed by the item's GShopID.
            if (item != null)
            {
                if (!selected)
                {
                    GetCart().Remove(item);
                }
                else
                {
                    GetCart().Add(item);
                    GlitterManager.GetInstance().Dispatch("SelectShopItem" + item.GShopID);
                }

                // Only equipment and adornment items change the preview actor; other item kinds
                // only change the cart.
                if ((item is EquipShopItem) || (item is AdormentShopItem))
                {
                    ApplyItemToActor(item, selected);
                }
                UpdateCartCount();
            }
        }

        void UpdateCartCount()
        {
            if (shopRoot != null)
            {
                UILabel label;

                // The count on the Button_quickStart label is rebuilt from its text. For example,
                // "Checkout(2)" is cut to "Checkout" and becomes "Checkout(3)" with three items.
                // Text without "(" simply gets the count appended.
                label = shopDialog.GetDlgItem("Button_quickStart").transform.Find("Label").GetComponent<UILabel>();
                string text = label.text;
                int num = text.IndexOf("(");
                if (num != -1)
                {
                    text = text.Substring(0, num);
                }
                label.text = text + "(" + GetCart().Count + ")";
            }
        }

        // employ:: add shop item decorated on character
        void ApplyItemToActor(ShopItem _sitem, bool _selected)
        {
            // Does nothing while no actor is loaded. Otherwise the item's OnSelected dresses or
            // undresses the actor, and the cart is then pruned to what the actor still holds.
            CharacterDisplay ddd_player = GetActor();
            if (ddd_player != null)
            {
                _sitem.OnSelected(ddd_player, _selected);

                RemoveUnwornItems();
            }
        }

        /// <summary>
        /// Re-dresses a newly loaded actor with every equipment and adornment item in the cart, as
        /// ApplyGender does after ReloadActor.
        /// </summary>
        void ApplyCartToActor()
        {
            CharacterDisplay ddd_player = GetActor();
            if (ddd_player == null)
                return;

            foreach (ShopItem shopitem in GetCart())
            {
                if ((shopitem is EquipShopItem) || (shopitem is AdormentShopItem))
                {
                    shopitem.OnSelected(ddd_player, true);
                }
            }
        }

        #region minor_func

        void RemoveUnwornItems()
        {
            // Items are collected first and removed afterwards, so the cart is not changed while
            // it is being enumerated.
            List<ShopItem> deselect_list = new List<ShopItem>();
            foreach (var shopitem in GetCart())
            {
                if ((shopitem is EquipShopItem) || (shopitem is AdormentShopItem))
                {
                    // Any cart equipment or adornment that the actor's character no longer holds
                    // by ItemID is taken out of the cart.
                    if (GetActor().Character.GetItemById(shopitem.ItemID) == null)
                    {
                        deselect_list.Add(shopitem);
                    }
                }
            }

            foreach (var i in deselect_list)
                GetCart().Remove(i);

            // Only the rows whose preview item was removed are refreshed. The cast assumes every
            // row's data is a ShopItemPreview.
            for (int i = 0; i < itemList.Length; ++i)
            {
                if (deselect_list.Contains((itemList[i].GetData() as ShopItemPreview).shopItem))
                    itemList[i].Refresh();
            }
        }

        #endregion

        public void ResetShopState()
        {
            AvatarPreview.LeaveWaitRoom();
        }

        // exit
        public void CloseShop()
        {
            // The player's original position and rotation are read before the actor and camera
            // change, and then used to re-enter the wait room.
            UnityEngine.Vector3 pos_for_fixation = (LocalPlayer.GetInstance() as PlayerMovement).GetOriginalPosition();
            UnityEngine.Quaternion direction_for_fixation = (LocalPlayer.GetInstance() as PlayerMovement).GetOriginalRotation();

            var ddd_player = ShopController.GetActor();
            ddd_player.ShowAlternate();

            // A look-at component left on the FixedCamera object is destroyed. The object itself
            // must exist.
            UnityEngine.GameObject gameObject = UnityEngine.GameObject.Find("FixedCamera");
            MBCameraLookAtPlayerPart m = gameObject.GetComponent<MBCameraLookAtPlayerPart>();
            if (null != m)
            {
                Object.Destroy(m);
            }

            AvatarPreview.EnterWaitRoom(pos_for_fixation, direction_for_fixation);
            // Both gender carts are emptied, so nothing chosen carries over to the next opening.
            ShopCart.Instance(Gender.Female).Clear();
            ShopCart.Instance(Gender.Male).Clear();
            FocusHelper.ForceSetFocusType(FocusHelper.FocusKind.b);
            SendRoomOperate(false);

            itemList.ForeUnloadAllItem();
            GlitterManager.GetInstance().Dispatch("CloseShop");
        }

        private void ReloadActor(Gender gender)
        {
            // Loads a fresh demo actor for the gender, stores it as the static actor and shows its
            // default look. Anything tried on is gone, while the cart is kept.
            SetActor(AvatarPreview.LoadDemo(gender, null));
            GetActor().ShowDefault();
        }

        private void AddItems(UIListView uIListView, ShopItem[] items)
        {
            // Wraps each item in a ShopItemPreview like LoadShopItems does, but without the money
            // filter.
            for (int i = 0; i < items.Length; i++)
            {
                uIListView.AddItem<ShopItemRangeBehavior>(new ShopItemPreview(items[i]));
            }
        }

        // employ:: change ui, shopitems in shopcart would not change, combination label also needed to update, show the item included in cart
        private void ApplyGender()
        {
            // Order matters here: rebuild the gender's rows, load the actor, set the demo,
            // re-dress the actor from the cart, then update the count.
            shopRoot.SetShopGender(gender);
            ReloadItems();

            ReloadActor(gender);
            if (gender == Gender.Female)
            {
                AvatarPreview.SetDemoActive(Gender.Female, false);
            }
            else
            {
                AvatarPreview.SetDemoActive(Gender.Male, false);
            }
            ApplyCartToActor();
            UpdateCartCount();
        }

        #endregion

        #region attributions

        ShopCart GetCart()
        {
            // The cart is per gender, so changing gender swaps which cart every cart method reads
            // and writes.
            return ShopCart.Instance(gender);
        }

        public static CharacterDisplay GetActor()
        {
            return actor;
        }

        public static void SetActor(CharacterDisplay player)
        {
            actor = player;
        }

        public Gender GetGender()
        {
            return gender;
        }

        public void SetGender(Gender gender)
        {
            // The new gender is only applied while the shop is showing. A later OpenTab overwrites
            // it with its own gender argument.
            this.gender = gender;
            if (IsShowing())
            {
                ApplyGender();
            }
        }

        public ItemPredicate GetItemFilter()
        {
            return itemFilter;
        }

        public void SetItemFilter(ItemPredicate filter)
        {
            itemFilter = filter;
        }

        /// <summary>
        /// One-shot filter that ReloadItems reads and then clears.
        /// </summary>
        ItemPredicate itemFilter;

        #endregion
    }


    /// <summary>
    /// Data for one cart row: the shop item, how it is paid for (Debit by default) and a picture
    /// display that is loaded and released with the row.
    /// </summary>
    public class CartItem : RefreshableGroup
    {
        public ShopItem shopItem;
        public Balance buyMode = Balance.Debit;
        public ItemDisplay itemDisplay;
        AsyncLoader loadHandle;

        public void RefreshAll()
        {
            if (shopItem != null)
            {
                // A new PictureItem is created only when none exists or the item id has changed;
                // the old display is destroyed first.
                if (itemDisplay == null || itemDisplay.ID != shopItem.ItemID)
                {
                    if (itemDisplay != null)
                    {
                        itemDisplay.DestroyObject();
                    }

                    itemDisplay = new PictureItem(shopItem.ItemID);
                }
                if (!itemDisplay.IsDone)
                {
                    itemDisplay.StartDownload();
                }

                // The previous handle is passed in, and the base refresh runs once the display
                // reports IsDone.
                loadHandle = AsyncLoader.Load(loadHandle, itemDisplay, (i => (i as ItemDisplay).IsDone), i =>
                {
                    base.RefreshAll();
                    return true;
                });
            }
            else
            {
                // With no shop item, any display is destroyed and the reference cleared.
                if (itemDisplay != null)
                {
                    itemDisplay.DestroyObject();
                }

                itemDisplay = null;
            }
        }

        public void GetItems()
        {
            // Releases the display and cancels any pending load, so a row that left range keeps no
            // picture and receives no late callback.
            if (itemDisplay != null)
            {
                itemDisplay.DestroyObject();
                itemDisplay = null;
            }

            AsyncLoader.Cancel(loadHandle);
            loadHandle = null;
        }
    }

    public class CartListItem : IRefreshable
    {
        public CartListItem()
        {
            // Loads the row's picture when it comes into range and releases it when it leaves.
            // Both handlers assume the row's data is a CartItem.
            SetRangeArriveHandle(2f, 2f, 1f, 1f,
                new IRefreshable.ItemRangeEvents.RangeArriveDelegate(this.OnArrived),
                new IRefreshable.ItemRangeEvents.RangeArriveDelegate(this.OnLeft));
        }

        private bool OnArrived(IRefreshable item)
        {
            (GetData() as CartItem).RefreshAll();
            return true;
        }

        private bool OnLeft(IRefreshable item)
        {
            (GetData() as CartItem).GetItems();
            UnityEngine.Debug.Log("Unload " + GetId());
            return true;
        }
    }

    // shopping cart ui
    public class ShoppingCartController : UIControllerBase
    {
        /// <summary>
        /// Upper limit on quantity; ClampQuantity uses the same 999 as a literal.
        /// </summary>
        public const int MaxQuantity = 999;
        /// <summary>
        /// Set by BuyItems through CacheShopItem and cleared by the first successful purchase
        /// reply, so one order shows one success hint.
        /// </summary>
        bool pendingPurchase = false;
        Gender gender = Gender.Female;

        private UIListView cartList;

        private MBDlgBase cartDialog;

        private UIShoppingCartRoot cartRoot;

        /// <summary>
        /// The three totals are set by RecalculateTotals and read by ValidateAndBuy and GiveItems.
        /// They keep old values while cartRoot is null, because the recalculation returns early.
        /// </summary>
        private int gameCoinTotal;

        private int bindingTotal;

        private int rTotal;

        public ShoppingCartController(string name) : base(name)
        {
            // Fetches the fast-buy, renew and give controllers through the provider when this
            // controller is built.
            UIControllerProvider.GetFastBuyController();
            UIControllerProvider.GetRenewController();
            UIControllerProvider.GetGiveController();

            // Handles purchase replies for this controller's name, passing 3000 to
            // AddCommandHandler. The handler returns false.
            MessageDispatcher.AddCommandHandler(name, ItemShopping_Re.COMMAND_TYPE, 3000, (Command command) =>
            {
                ItemShopping_Re result = command as ItemShopping_Re;
                // A refused purchase shows the server's reason; the pending hint waits for a success.
                if (result.retcode == 0)
                {
                    ShowPurchaseResult(result.gshop_idx);
                }
                else
                {
                    MessageBoxService.ShowError(result.retcode);
                }
                return false;
            });
        }

        public override void UnregisterEvents()
        {
            MessageDispatcher.RemoveCommandHandler(GetName(), ItemShopping_Re.COMMAND_TYPE);
        }

        /// <summary>
        /// Clamps the count into 1 to 999; for example, 0 becomes 1 and 1500 becomes 999.
        /// </summary>
        public static int ClampQuantity(ShopItem _sitem, int _count)
        {
            if (_count > 999)
            {
                _count = 999;
            }
            else if (_count < 1)
            {
                _count = 1;
            }
            return _count;
        }

        public override IEnumerator LoadView()
        {
            return null;
        }

        public void SetCartDialog(MBDlgBase shopCartDlg)
        {
            cartDialog = shopCartDlg;
        }

        public void SetCartList(UIListView shoppingList)
        {
            this.cartList = shoppingList;
            shoppingList.Controller = this;
            shoppingList.SetPrefabType<CartListItemUI>("item_cartItem");
            shoppingList.DefaultItemType = "item_cartItem";
        }

        public void SetCartRoot(UIShoppingCartRoot uIShoppingCartRoot)
        {
            cartRoot = uIShoppingCartRoot;

            // hasView follows whether a cart root is present.
            if (cartRoot == null)
            {
                hasView = false;
            }
            else
            {
                hasView = true;
            }

        }

        public void ValidateAndBuy()
        {
            // Checks the rows in the cart list, not the ShopCart directly.
            if (cartList.Length <= 0)
            {
                string arg_41_0 = Config.Item<ShopWords>().no_item_in_shopcart;
                MessageBoxService.Show(arg_41_0);
                return;
            }

            // Blocks the purchase if R plus binding cost exceeds both balances together, if R cost
            // alone exceeds R money, or if coin cost exceeds coins. For example, with R 100 and
            // binding 50, totals of rTotal 80 and bindingTotal 60 pass because 140 ≤ 150 and 80 ≤
            // 100.
            if (bindingTotal + rTotal > LocalPlayer.GetInstance().GetMoneyR() + LocalPlayer.GetInstance().GetMoneyBinding() || rTotal > LocalPlayer.GetInstance().GetMoneyR() || gameCoinTotal > LocalPlayer.GetInstance().GetMoneyGameCoin())
            {
                // Whether or not a recharge is offered, the purchase stops here.
                if (!RechargeController.CheckRechargeNeeded(rTotal, false))
                {
                    MessageBoxService.Show(Config.Item<ShopWords>().not_enough_money);
                }
                return;
            }


            bool flag = false;
            foreach (IRefreshable item in cartList)
            {
                CartItem shoplistItemLogic = (item.GetData() as CartItem);
                // Any item meant for the other gender only (not Both) blocks the whole purchase.
                if (shoplistItemLogic != null && shoplistItemLogic.shopItem.Gender != Gender.Both && shoplistItemLogic.shopItem.Gender != LocalPlayer.GetInstance().GetGender())
                {
                    flag = true;
                    break;
                }
            }
            if (flag)
            {
                ShopWords shopWords = Config.Item<ShopWords>();
                Popup popup = MessageBoxService.Show(shopWords.hint_buy_wrong_gender);
                return;
            }
            BuyItems();
        }

        #region 数据裁剪，商品购买
        private void BuyItems()
        {
            GlitterManager.GetInstance().Dispatch("BuyItem");

            #region Cache ShopId & C

            // Pending is marked for every item before any Buy is sent, so a reply arriving during
            // the loop still shows the success hint.
            for (int i = 0; i < cartList.Length; i++)
            {
                CartItem shoplistLogic = (cartList[i].GetData() as CartItem);
                if (shoplistLogic != null && shoplistLogic.shopItem != null)
                    CacheShopItem(shoplistLogic.shopItem.GShopID, shoplistLogic.shopItem.ShoppingCount);
            }

            #endregion


            for (int i = 0; i < cartList.Length; i++)
            {
                CartItem shoplistLogic = (cartList[i].GetData() as CartItem);
                if (shoplistLogic != null && shoplistLogic.shopItem != null)
                    shoplistLogic.shopItem.Buy(shoplistLogic.buyMode == Balance.Debit ? 0 : 2);
            }

            // The cart closes and the shop's cart is cleared right after the Buy calls, without
            // waiting for replies.
            SetCartOpen(false);
            ShopController uIShopController = UIControllerManager.GetUIController<ShopController>("UIShopController");
            uIShopController.ClearCart();


        }

        #endregion

        public void GiveItems()
        {
            if (cartList.Length <= 0)
            {
                string reason = Config.Item<ShopWords>().no_item_in_shopcart;
                MessageBoxService.Show(reason);
                return;
            }

            // Runs the same fund checks as ValidateAndBuy, but has no gender check.
            if (bindingTotal + rTotal > LocalPlayer.GetInstance().GetMoneyR() + LocalPlayer.GetInstance().GetMoneyBinding() || rTotal > LocalPlayer.GetInstance().GetMoneyR() || gameCoinTotal > LocalPlayer.GetInstance().GetMoneyGameCoin())
            {
                if (!RechargeController.CheckRechargeNeeded(rTotal, false))
                {
                    MessageBoxService.Show(Config.Item<ShopWords>().not_enough_money);
                }
            }
            else
            {
                if (cartList.Length == 0)
                {
                    return;
                }

                GiveController uIController = UIControllerManager.GetUIController<GiveController>("UIGiveController");
                // Builds parallel arrays, so index i of the items matches index i of the buy
                // modes.
                ShopItem[] arg_C7_0 = new ShopItem[cartList.Length];
                Balance[] arg_C7_1 = new Balance[cartList.Length];
                for (int i = 0; i < cartList.Length; i++)
                {
                    CartItem shoplistLogic = (cartList[i].GetData() as CartItem);
                    arg_C7_0[i] = shoplistLogic.shopItem;
                    arg_C7_1[i] = shoplistLogic.buyMode;
                }
                uIController.StartGiveShopItems(arg_C7_0, arg_C7_1);
            }
        }

        // employ :::: add shopitem into shopcart, which from 商城快捷
        public void AddItemsToCart(int[] itemIDs, int[] counts, Gender gender)
        {
            // Replaces the gender's cart. Each count defaults to 1 when counts is null or shorter
            // than itemIDs.
            ShopCart shoppingCart = ShopCart.Instance(gender);
            shoppingCart.Clear();
            for (int i = 0; i < itemIDs.Length; i++)
            {
                ShopItem shopItem = Shop.FindItemInShop(itemIDs[i]);
                if (shopItem != null)
                {
                    int num = 1;
                    if (counts != null && counts.Length > i)
                    {
                        num = counts[i];
                    }
                    shopItem.ShoppingCount = num;
                    shoppingCart.Add(shopItem);
                }
                else
                {
                    // An unknown item id stops here with a hint and does not show the cart; items
                    // added before it stay in the cart.
                    ShopWords shopWords = Config.Item<ShopWords>();
                    MessageBoxService.Show(shopWords.no_item_hint);
                    return;
                }
            }
            ShowCart(true, gender);
        }

        public void SetCartOpen(bool bShow)
        {
            // Uses the gender stored by the last ShowCart.
            ShowCart(bShow, gender);
        }

        public void ShowCart(bool bShow, Gender gender)
        {
            if (bShow)
            {
                this.gender = gender;
                // The dialog is opened in OnCartRootLoaded once the root component has loaded.
                UIComponentLoader.GetInstance().Load(typeof(UIShoppingCartRoot), OnCartRootLoaded);
            }
            else
            {
                if (cartDialog != null)
                {
                    cartDialog.Show(false);
                }
            }
        }

        public void SetPendingPurchase(bool order)
        {
            pendingPurchase = order;
        }

        private void CacheShopItem(int ItemID, int ShopID)
        {
            // Only sets the pending flag.
            pendingPurchase = true;
        }

        public void ShowPurchaseResult(int gshopID)
        {
            // Replies that arrive when no purchase is pending show nothing.
            if (pendingPurchase)
            {
                pendingPurchase = false;
                ShopWords shopWords = Config.Item<ShopWords>();
                MessageBoxService.Show(shopWords.hint_buy_success);
            }
        }

        public void RemoveFromCart(ShopItem item)
        {
            for (int i = 0; i < cartList.Length; i++)
            {
                if ((cartList[i].GetData() as CartItem).shopItem == item)
                {
                    // Steps the index back after each removal so the row that moves into slot i is
                    // checked too, removing every row for this item.
                    cartList.RemoveAtOnce(i);
                    i--;
                }
            }
            // The item is also removed from the gender's cart, then totals and shop rows are
            // refreshed to match.
            ShopCart.Instance(gender).Remove(item);
            RecalculateTotals();
            ShopController uIShopController = UIControllerManager.GetUIController<ShopController>("UIShopController");
            if (uIShopController.IsShowing())
            {
                uIShopController.RefreshItems();
            }
        }

        public void Refresh()
        {
            // The list must be rebuilt first, because the totals are read from its rows.
            RebuildList();
            RecalculateTotals();
        }

        public void RecalculateTotals()
        {
            if (cartRoot == null)
            {
                return;
            }

            rTotal = 0;
            bindingTotal = 0;
            gameCoinTotal = 0;
            int num = 0;
            for (int i = 0; i < cartList.Length; i++)
            {
                var item = cartList[i].GetData() as CartItem;
                // Uses Price1 by default and Price3 for Credit rows; each price is multiplied by
                // ShoppingCount.
                int price2 = item.shopItem.Price1;

                if (item.buyMode == Balance.Credit)
                {
                    price2 = item.shopItem.Price3;
                }
                // RBinding prices add to bindingTotal, R prices to rTotal, and the RAll share is
                // split below. A money type not listed in the switch adds to no total.
                switch (item.shopItem.MoneyType)
                {
                    case MoneyType.GameCoin:
                        gameCoinTotal += price2 * item.shopItem.ShoppingCount;
                        break;
                    case MoneyType.RBinding:
                        bindingTotal += price2 * item.shopItem.ShoppingCount;
                        break;
                    case MoneyType.RAll:
                        num += price2 * item.shopItem.ShoppingCount;
                        break;
                    case MoneyType.R:
                        rTotal += price2 * item.shopItem.ShoppingCount;
                        break;
                }
            }


            // RAll cost (num) is paid from binding money left over after bindingTotal, with any
            // rest charged to R. For example, binding 50, bindingTotal 20 and num 40 leave 30
            // free, so rTotal gets 40 − 50 + 20 = 10 and bindingTotal becomes 50.
            if (LocalPlayer.GetInstance().GetMoneyBinding() - bindingTotal > num)
            {
                bindingTotal += num;
            }
            else if (LocalPlayer.GetInstance().GetMoneyBinding() > bindingTotal)
            {
                rTotal += (num - LocalPlayer.GetInstance().GetMoneyBinding() + bindingTotal);
                bindingTotal = LocalPlayer.GetInstance().GetMoneyBinding();
            }
            else
            {
                // When binding money is already used up, all RAll cost goes to R.
                rTotal += num;
            }

            // The cart root shows these totals next to the player's three balances.
            cartRoot.SetMoney(rTotal, bindingTotal, gameCoinTotal);
            cartRoot.SetPlayerMoney(LocalPlayer.GetInstance().GetMoneyR(), LocalPlayer.GetInstance().GetMoneyBinding(), LocalPlayer.GetInstance().GetMoneyGameCoin());
        }

        private void RebuildList()
        {
            if (cartList == null)
            {
                return;
            }

            // Rebuilt from scratch, with one CartItem per cart entry in the cart's enumeration
            // order.
            cartList.RemoveAll();
            ShopCart shopCart = ShopCart.Instance(gender);

            foreach (ShopItem current in shopCart)
            {
                CartItem logic = new CartItem { shopItem = current };
                cartList.AddItem<CartListItem>(logic);
            }
        }

        public Gender GetGender()
        {
            return gender;
        }

        private void OnCartRootLoaded(UnityEngine.Component shopCartDlg)
        {
            // The dialog opens modally first, then its contents are rebuilt and totaled.
            cartDialog.DoModal();
            Refresh();

            GlitterManager.GetInstance().Dispatch("OpenShoppingCart");
        }
    }
}
