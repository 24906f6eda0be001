/*
 * Runs the inventory bag screens. ItemBagController shows the player's items as rows of three,
 * filtered by the selected category. It rebuilds the list when the category changes and patches it
 * in place when InventoryManager reports a slot filled, changed or emptied. It also drives the
 * avatar preview and money display, and passes selling, using and renewing to sibling controllers.
 * ItemQuickUseController queues newly received items that pass its checks and shows the newest
 * one. The remaining controllers each load a modal dialog, keep the state it edits, then send a
 * LANRAREL command or call back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;
using Metadata;
using App;
using App.Avatars;
using Data;
using Inventory;

namespace Chat
{
    /// <summary>
    /// Owns the bag dialog, its item list and its category list. m_categorycurrent decides which
    /// inventory items may appear in the list at all, so every incremental update first checks it.
    /// </summary>
    public class ItemBagController : UIControllerBase
    {
        /// <summary>
        /// One tab of the category list, holding the filter settings passed to
        /// InventoryManager.GetFilteredItems and the sprites used to draw the tab.
        /// </summary>
        public class ItemCategory
        {
            public int                  SubCategory;
            public int                  Limit;
            public SortRule             SortRule;
            public string               Title;
            public string               CheckmarkSprite = string.Empty;
            public string               BackgroundSprite = string.Empty;

            /// <summary>
            /// An item matches when it passes the sort rule and its SubCategory0 equals
            /// SubCategory. A SubCategory of 0 accepts every subcategory, which is how the first,
            /// catch-all tab works.
            /// </summary>
            public bool Matches(IvtrItem item)
            {
                if (item.IsValidForSortRule(SortRule))
                {
                    if (item.SubCategory0 == SubCategory || SubCategory == 0)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Number of slots per ItemRow. BuildRows, FindRowIndex and the shifting code in
        /// RemoveFromList and InsertAtFront all depend on it. Some of those places also use 2
        /// directly as the last slot index, so that literal must change together with this
        /// constant.
        /// </summary>
        private const int ItemCol = 3;

        /// <summary>
        /// The category list proxy that is currently selected. SelectCategory deselects it and
        /// compares new selections against it.
        /// </summary>
        private IRefreshable            m_categoryCur;
        /// <summary>
        /// The category whose filter the item list currently shows. It stays null until
        /// InitCategoryList runs.
        /// </summary>
        private ItemCategory            m_categorycurrent;
        private UIDlgItemBag            m_itemBag;
        private UIItemBagRoot           m_itemBagRoot;
        private UIListView              m_itemList;
        private UIListView              m_categoryList;

        /// <summary>
        /// Tabs in display order. The first has SubCategory 0, so it lists everything. Their order,
        /// not their SubCategory value, decides position, which is why 7 comes before 6.
        /// </summary>
        private static ItemCategory[] s_categories =
        {
            new ItemCategory()
            {
                Limit               = 255,
                CheckmarkSprite     = "common_checkbox_a02_checkmark_adorn08",
                BackgroundSprite    = "common_checkbox_a02_background_adorn08",
            },
            new ItemCategory()
            {
                SubCategory         = 1,
                Limit               = 255,
                CheckmarkSprite     = "common_checkbox_a02_checkmark_adorn03",
                BackgroundSprite    = "common_checkbox_a02_background_adorn03",
            },
            new ItemCategory()
            {
                SubCategory         = 2,
                Limit               = 255,
                CheckmarkSprite     = "common_checkbox_a02_checkmark_adorn01",
                BackgroundSprite    = "common_checkbox_a02_background_adorn01",
            },
            new ItemCategory()
            {
                SubCategory         = 3,
                Limit               = 255,
                CheckmarkSprite     = "common_checkbox_a02_checkmark_adorn02",
                BackgroundSprite    = "common_checkbox_a02_background_adorn02",
            },
            new ItemCategory()
            {
                SubCategory         = 4,
                Limit               = 255,
                CheckmarkSprite     = "common_checkbox_a02_checkmark_adorn05",
                BackgroundSprite    = "common_checkbox_a02_background_adorn05",
            },
            new ItemCategory()
            {
                SubCategory         = 5,
                Limit               = 255,
                CheckmarkSprite     = "common_checkbox_a02_checkmark_adorn04",
                BackgroundSprite    = "common_checkbox_a02_background_adorn04",
            },
            new ItemCategory()
            {
                SubCategory         = 7,
                Limit               = 255,
                CheckmarkSprite     = "common_checkbox_a02_checkmark_adorn07",
                BackgroundSprite    = "common_checkbox_a02_background_adorn07",
            },
            new ItemCategory()
            {
                SubCategory         = 6,
                Limit               = 255,
                CheckmarkSprite     = "common_checkbox_a02_checkmark_adorn06",
                BackgroundSprite    = "common_checkbox_a02_background_adorn06",
            }
        };

        /// <summary>
        /// Subscribes to inventory slot events and money updates, then registers the context menu,
        /// use, gift bag and select controllers. ShowContextMenu, UseItem and ShowItemSelect later
        /// look these up by the same name strings.
        /// </summary>
        public ItemBagController() : base("UIItemBagController")
        {
            InventoryManager.SlotFilled += new InventoryManager.SlotEventHandler(OnSlotFilled);
            InventoryManager.SlotChanged += new InventoryManager.SlotEventHandler(OnSlotChanged);
            InventoryManager.SlotEmptied += new InventoryManager.SlotEventHandler(OnSlotEmptied);
            UIEventHub.Instance.AddListener(new UIEventHub.UIEventHandler(RefreshMoney));

            UIControllerManager.AddUIController(new ItemContextMenuController("UIItemBagContextMenuController"));
            UIControllerManager.AddUIController(new ItemUseController("UIItemUseController"));
            UIControllerManager.AddUIController(new GiftBagUIController("UIGiftbagController"));
            UIControllerManager.AddUIController(new ItemSelectController("UIItemSelectController"));
        }

        public CharacterDisplay PanelState { get; private set; }

        public static ItemCategory[] Categories
        {
            get { return s_categories; }
        }

        /// <summary>
        /// When opening while the local player is acting, a popup asks the player to stop first.
        /// Its cancel callback stops the action and opens the bag, and the early return keeps the
        /// bag from opening now. Hiding only works if the dialog has been loaded.
        /// </summary>
        public void SetVisible(bool bShow)
        {
            if (bShow)
            {
                if (LocalPlayer.GetInstance().IsActing())
                {
                    Popup popup = MessageBoxService.Show(Config.Item<ItemBagConfig>().stop_action_first, Popup.PopupStyle.Info);
                    popup.onCancel = new Popup.PopupCallback(OnStopActionConfirmed);
                    return;
                }
                OpenBag();
            }
            else
            {
                if (m_itemBag != null)
                    m_itemBag.Show(false);
            }
        }

        /// <summary>
        /// Loading is asynchronous. The rest of the opening work happens in OnBagLoaded.
        /// </summary>
        private void OpenBag()
        {
            UIComponentLoader.GetInstance().Load(typeof(UIDlgItemBag), OnBagLoaded);
        }

        /// <summary>
        /// Undoes what OnBagLoaded set up. It forces UI focus, takes the look-at component off the
        /// "FixedCamera" object if one is found, and sends the avatar back to the wait room at its
        /// original position and rotation. It then unloads list items, sends the room-operate
        /// message with false to mirror the true sent on open, and dispatches the close event for
        /// the guide glitter system. It assumes InitItemList has already set m_itemList.
        /// </summary>
        public void CloseBag()
        {
            FocusHelper.ForceSetFocusType(FocusHelper.FocusKind.UI);

            Vector3 prevPos = LocalPlayer.GetInstance().GetOriginalPosition();
            Quaternion prevRot = LocalPlayer.GetInstance().GetOriginalRotation();

            GameObject cameraFixed = GameObject.Find("FixedCamera");
            if (null != cameraFixed)
            {
                Debug.Log("Destroy");
                MBCameraLookAtPlayerPart part = cameraFixed.GetComponent<MBCameraLookAtPlayerPart>();
                if (null != part)
                {
                    GameObject.Destroy(part);
                    Debug.Log("Destroy1");
                }
            }

            AvatarPreview.EnterWaitRoom(prevPos, prevRot);

            m_itemList.ForeUnloadAllItem();
            ShopController.SendRoomOperate(false);
            GlitterManager.GetInstance().Dispatch("CloseItemBag");
        }

        public void RestoreView()
        {
            AvatarPreview.LeaveWaitRoom();
        }

        public override IEnumerator LoadView()
        {
            return null;
        }

        /// <summary>
        /// Works only while the list exists and the dialog is shown, and it reads m_itemBag without
        /// a null check. Row data is disposed before the rows are removed. The list is then
        /// refilled from the current category.
        /// </summary>
        public void ClearList()
        {
            if (m_itemList != null && m_itemBag.IsShow())
            {
                foreach (IRefreshable proxy in m_itemList)
                {
                    proxy.GetData().Dispose();
                }

                m_itemList.RemoveAll();

                RefillList();
            }
        }

        /// <summary>
        /// Passes the player's three balances to the dialog. It is also the UIEventHub listener
        /// added in the constructor, so it runs on every hub event and quietly does nothing before
        /// the dialog is set.
        /// </summary>
        public void RefreshMoney()
        {
            if (m_itemBag != null)
            {
                m_itemBag.RefreshMoney(LocalPlayer.GetInstance().GetMoneyR(), LocalPlayer.GetInstance().GetMoneyBinding(), LocalPlayer.GetInstance().GetMoneyGameCoin());
            }
        }

        public bool IsShown()
        {
            return m_itemBag != null && m_itemBag.IsShow();
        }

        /// <summary>
        /// Detaches the three inventory handlers added by the constructor. It should run before
        /// this controller is dropped so that slot events stop reaching it.
        /// </summary>
        public override void UnregisterEvents()
        {
            InventoryManager.SlotFilled -= new InventoryManager.SlotEventHandler(OnSlotFilled);
            InventoryManager.SlotChanged -= new InventoryManager.SlotEventHandler(OnSlotChanged);
            InventoryManager.SlotEmptied -= new InventoryManager.SlotEventHandler(OnSlotEmptied);
        }

        /// <summary>
        /// Groups the filtered items into rows of ItemCol slots, each slot holding only the
        /// inventory position. Example: 7 items give rows [0,1,2], [3,4,5] and [6,null,null]. No
        /// items give an empty array. Only the last row can have empty slots, and they are always
        /// at its end, which is the layout the shifting code relies on.
        /// </summary>
        public static ItemRow[] BuildRows(int category, int limit, SortRule sortRule)
        {
            IvtrItem[]      ivtrItems   = InventoryManager.GetFilteredItems(category, limit, sortRule);
            List<ItemRow>   itemrows    = new List<ItemRow>();

            for (int i = 0; i < ivtrItems.Length; i += ItemCol)
            {
                ItemRow itemrow = new ItemRow();

                for (int j = 0; j < ItemCol; j++)
                {
                    if (ivtrItems.Length > i + j)
                    {
                        itemrow.Slots[j] = new ItemSlot()
                        {
                            Pos = ivtrItems[i + j].PosInInventory,
                        };
                    }
                    else
                    {
                        break;
                    }
                }

                itemrows.Add(itemrow);
            }

            return itemrows.ToArray();
        }

        public void SetItemBagDlg(UIDlgItemBag itemBag)
        {
            m_itemBag = itemBag;
        }

        /// <summary>
        /// hasView follows whether a root is attached, so clearing the root also marks the view as
        /// missing.
        /// </summary>
        public void SetItemBagRoot(UIItemBagRoot itemBag)
        {
            m_itemBagRoot = itemBag;
            if (m_itemBagRoot == null)
                hasView = false;
            else
                hasView = true;
        }

        /// <summary>
        /// Sets up the item list for ItemBagListItemUI rows, empties it, and registers it with the
        /// guide binder under "ItemBag". The guide can then find an item row and its icon through
        /// MatchesGuideItem and FindGuideObject.
        /// </summary>
        public void InitItemList(UIListView list)
        {
            m_itemList = list;
            m_itemList.SetPrefabType<ItemBagListItemUI>("item_itemInfo");
            m_itemList.DefaultItemType = "item_itemInfo";
            m_itemList.Controller = this;
            list.RemoveAll();

            ListItemBinder.GetInstance().Bind("ItemBag",
                list,
                new ListItemBinder.ItemFilter(MatchesGuideItem),
                new ListItemBinder.ChildLocator(FindGuideObject),
                null);
        }

        /// <summary>
        /// Adds one entry per category and selects the first, which also sets m_categoryCur and
        /// m_categorycurrent. SelectCategory, InsertItem and RemoveItem need those to be set, so
        /// this must run before them.
        /// </summary>
        public void InitCategoryList(UIListView list)
        {
            m_categoryList = list;
            m_categoryList.SetPrefabType<InventoryCategoryListItemUI>("item_category");
            m_categoryList.DefaultItemType = "item_category";
            m_categoryList.Controller = this;
            list.RemoveAll();
            for (int i = 0; i < s_categories.Length; i++)
            {
                m_categoryList.AddItem(new CategoryListItem() { Category = s_categories[i] });
                IRefreshable proxy = m_categoryList[i];
                if (i == 0)
                {
                    proxy.SetSelected(true);
                    m_categoryCur = proxy;
                    m_categorycurrent = s_categories[i];
                }
            }
        }

        /// <summary>
        /// Looks up the item at the position and hands it to the context menu controller registered
        /// in the constructor.
        /// </summary>
        public void ShowContextMenu(int posInInventory)
        {
            IvtrItem item = InventoryManager.GetItemAt(posInInventory);
            ItemContextMenuController ctrl = UIControllerManager.GetUIController<ItemContextMenuController>("UIItemBagContextMenuController");
            ctrl.Show(item);
        }

        public void ShowRenew(IvtrItem item)
        {
            ItemRenewController ctrl = UIControllerProvider.GetRenewController();
            ctrl.Open(item);
        }

        public void ShowItemSelect()
        {
            ItemSelectController ctrl = UIControllerManager.GetUIController<ItemSelectController>("UIItemSelectController");
            if (ctrl != null)
            {
                ctrl.Open(new ItemSelectController.ItemFilter(CanSell), SendBatchSell);
            }
        }

        public void SellItem(IvtrItem item)
        {
            SendSell(item.PosInInventory);
        }

        /// <summary>
        /// Stackable items that allow batch use and have more than one unit open the count dialog.
        /// Everything else is used at once through IvtrItem.Use.
        /// </summary>
        public void UseItem(int posInInventory)
        {
            IvtrItem item = InventoryManager.GetItemAt(posInInventory);
            if (item.AllowBatchUse && item.Count > 1)
            {
                ItemUseController ctrl = UIControllerManager.GetUIController<ItemUseController>("UIItemUseController");
                ctrl.OpenUseDialog(item);
            }
            else
            {
                item.Use();
            }
        }

        /// <summary>
        /// Sells by inventory position only, with no count field set.
        /// </summary>
        private void SendSell(int posInInventory)
        {
            LANRAREL.ItemSell itemsell = new LANRAREL.ItemSell();
            itemsell.pos = posInInventory;
            CommandSender.Send(itemsell);
        }

        /// <summary>
        /// Rebuilds the avatar preview. PanelState receives the result.
        /// </summary>
        public void Refresh()
        {
            LoadPreview();
        }

        /// <summary>
        /// The preview is given IsPreviewValid, which ties it to whether the bag is shown.
        /// </summary>
        private void LoadPreview()
        {
            PanelState = AvatarPreview.LoadDemo(new AvatarPreview.ValidityCheck(IsPreviewValid));
        }

        /// <summary>
        /// Builds rows before clearing the list, disposes the old row data, then adds one
        /// ItemRowProxy per row. Guide glitter is cleared because the old rows it pointed at are
        /// gone.
        /// </summary>
        private void FillList(int category, int limit, SortRule sortRule, UIListView list)
        {
            ItemRow[] itemRows = BuildRows(category, limit, sortRule);

            foreach (IRefreshable proxy in list)
            {
                proxy.GetData().Dispose();
            }

            list.RemoveAll();
            for (int i = 0; i < itemRows.Length; i++)
            {
                list.AddItem<ItemRowProxy>(itemRows[i]);
            }
            ListItemBinder.GetInstance().ClearGlitter(list);
        }

        /// <summary>
        /// Returns -1 when no category is set, the item is outside the current category, or its
        /// position is not in any row. Otherwise it redraws that row and returns its index.
        /// </summary>
        private int RefreshItem(IvtrItem item)
        {
            if (m_categorycurrent == null)
            {
                return -1;
            }
            int index = -1;
            if (m_categorycurrent.Matches(item))
            {
                index = FindRowIndex(item, m_itemList);

                if (index >= 0)
                {
                    m_itemList[index].Refresh();
                }
            }
            return index;
        }

        /// <summary>
        /// Only items matching the current category are inserted. It assumes m_categorycurrent is
        /// already set. The result is InsertAtFront's row index, or -1 when nothing was done.
        /// </summary>
        private int InsertItem(IvtrItem item)
        {
            int index = -1;
            if (m_itemList != null && m_categorycurrent.Matches(item))
            {
                index = InsertAtFront(item, m_itemList);
            }
            return index;
        }

        /// <summary>
        /// Filtering here uses the same category test as InsertItem, so items that were never
        /// listed are never searched for.
        /// </summary>
        private void RemoveItem(IvtrItem item)
        {
            if (m_itemList != null && m_categorycurrent.Matches(item))
            {
                RemoveFromList(item.PosInInventory, item.Count, m_itemList);
            }
        }

        /// <summary>
        /// Removes an item's slot and closes the gap by pulling every later slot back by one. If
        /// the item at the position still holds more than count units, only its row is redrawn.
        /// Example: rows [a,b,c] and [d,e,null] with b removed become [a,c,d] and [e,null,null].
        /// Rows [a,b,c] and [d] with a removed become [b,c,d] and an empty last row, which is then
        /// dropped. Afterwards every row is refreshed and toggled shown and hidden.
        /// </summary>
        private void RemoveFromList(int posInInventory, int count, UIListView list)
        {
            IvtrItem item = InventoryManager.GetItemAt(posInInventory);
            int curIndex = FindRowIndex(item, list);

            if (curIndex < 0)
            {
                return;
            }

            if (item.Count > count)
            {
                list[curIndex].Refresh();
            }
            else
            {
                // Finds which of the three slots holds the position. nSamllItemIndex ends at
                // ItemCol when no slot matches, and then no shifting happens.
                ItemRow itemRow = list[curIndex].GetData() as ItemRow;
                int nSamllItemIndex = 0;
                for (nSamllItemIndex = 0; nSamllItemIndex < ItemCol; ++nSamllItemIndex)
                {
                    if (itemRow.Slots[nSamllItemIndex].Pos == item.PosInInventory)
                    {
                        break;
                    }
                }

                if (nSamllItemIndex < ItemCol)
                {
                    itemRow.Slots[nSamllItemIndex].Release();
                    itemRow.Slots[nSamllItemIndex] = null;

                    // Moves the remaining slots of this row one step left, leaving its last slot
                    // empty.
                    for (int nId = nSamllItemIndex; nId < 2; ++nId)
                    {
                        itemRow.Slots[nId] = itemRow.Slots[nId + 1];
                        itemRow.Slots[nId + 1] = null;
                    }

                    // Each later row gives its first slot to the previous row's last slot and then
                    // shifts left. The walk goes forward so that each row has already been filled
                    // before its neighbour takes from it.
                    for (int i = curIndex + 1; i < list.Length; ++i)
                    {
                        (list[i - 1].GetData() as ItemRow).Slots[2] = (list[i].GetData() as ItemRow).Slots[0];

                        for (int j = 1; j < ItemCol; ++j)
                        {
                            (list[i].GetData() as ItemRow).Slots[j - 1] = (list[i].GetData() as ItemRow).Slots[j];
                        }

                        (list[i].GetData() as ItemRow).Slots[2] = null;
                    }

                    // After the shift only the last row can become empty. It is removed when its
                    // first slot is empty.
                    if ((list[list.Length - 1].GetData() as ItemRow).Slots[0] == null)
                    {
                        list.RemoveAtOnce(list.Length - 1);
                    }
                }

                for (int i = 0; i < list.Length; ++i)
                {
                    list[i].Refresh();
                    list[i].OnShow();
                    list[i].OnHide();
                }
            }
        }

        /// <summary>
        /// Linear search over every slot of every row. Returns the first row holding the item's
        /// inventory position, or -1 when the list is null or no slot matches.
        /// </summary>
        private int FindRowIndex(IvtrItem item, UIListView list)
        {
            if (list != null)
            {
                for (int i = 0; i < list.Length; i++)
                {
                    ItemRow itemRow = list[i].GetData() as ItemRow;
                    for (int j = 0; j < ItemCol; ++j)
                    {
                        if (itemRow.Slots[j] != null && itemRow.Slots[j].Pos == item.PosInInventory)
                        {
                            return i;
                        }
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Puts a newly filled item in the first slot of the first row, pushing every other slot
        /// one step toward the end. If the position is already listed, its row is refreshed instead
        /// and that row's index is returned. The scan goes on through all rows, so the last
        /// matching row wins. In every case all rows are redrawn at the end.
        /// </summary>
        private int InsertAtFront(IvtrItem item, UIListView list)
        {
            int index = -1;

            for (int i = 0; i < list.Length; i++)
            {
                ItemRow itemRow = list[i].GetData() as ItemRow;
                for (int j = 0; j < ItemCol; ++j)
                {
                    if (itemRow.Slots[j] != null && itemRow.Slots[j].Pos == item.PosInInventory)
                    {
                        list[i].Refresh();
                        index = i;
                        break;
                    }
                }
            }

            if (index < 0)
            {
                // Holds the slot pushed out of a full last row, so it can be placed in a new row
                // once the shifting is done.
                ItemSlot tailItem = null;
                if (list.Length > 0)
                {
                    // Walks from the last row back so that each row is shifted before the previous
                    // row drops its last slot into it. Example: [a,b,c] and [d] become [a,a,b] and
                    // [c,d] after the walk, and the new item X then overwrites the copy to give
                    // [X,a,b] and [c,d]. A single full row [a,b,c] becomes [X,a,b], and a new row
                    // [c] is added.
                    for (int i = list.Length - 1; i >= 0; i--)
                    {
                        ItemRow itemRow = list[i].GetData() as ItemRow;

                        if (itemRow.Slots[2] != null)
                        {
                            if (i != list.Length - 1)
                            {
                                (list[i + 1].GetData() as ItemRow).Slots[0] = itemRow.Slots[2];
                            }
                            else
                            {
                                tailItem = itemRow.Slots[2];
                            }

                            itemRow.Slots[2] = null;
                        }

                        // Shifts slots right by one. Slot 0 is left duplicated until either the
                        // previous row or the new item overwrites it.
                        for (int j = ItemCol - 2; j >= 0; j--)
                        {
                            itemRow.Slots[j + 1] = itemRow.Slots[j];
                        }
                    }
                }
                else
                {
                    // With an empty list there is nothing to shift, so one empty row is created to
                    // take the new item.
                    list.InsertItem<ItemRowProxy>(new ItemRow(), 0);
                }

                (list[0].GetData() as ItemRow).Slots[0] = new ItemSlot()
                {
                    Pos = item.PosInInventory,
                };

                if (tailItem != null)
                {
                    ItemRow @new = new ItemRow();
                    @new.Slots[0] = tailItem;
                    list.AddItem<ItemRowProxy>(@new);
                }

                // Row contents moved, so any guide highlight is cleared before the first row is
                // flagged as new and flashed.
                ListItemBinder.GetInstance().ClearGlitter(list);

                index = 0;
                (list[0] as ItemRowProxy).isNew = true;
                (list[0] as ItemRowProxy).PlayFlash();
            }

            for (int i = 0; i < list.Length; i++)
            {
                list[i].Refresh();
            }

            return index;
        }

        /// <summary>
        /// Disposes and removes the current rows, then fills the list from the current category's
        /// subcategory, limit and sort rule. With no category selected the list is left empty.
        /// </summary>
        private void RefillList()
        {
            if (m_itemList != null)
            {
                foreach (IRefreshable proxy in m_itemList)
                {
                    proxy.GetData().Dispose();
                }

                m_itemList.RemoveAll();

                if (m_categorycurrent != null)
                {
                    FillList(m_categorycurrent.SubCategory, m_categorycurrent.Limit, m_categorycurrent.SortRule, m_itemList);
                }
            }
        }

        /// <summary>
        /// Ignores a click on the tab that is already selected. Otherwise it moves the selected
        /// flag, redraws both tabs, switches m_categorycurrent to the clicked tab's category and
        /// rebuilds the list. It expects InitCategoryList to have set m_categoryCur.
        /// </summary>
        public void SelectCategory(IRefreshable proxy)
        {
            if (proxy == m_categoryCur)
            {
                return;
            }

            m_categoryCur.SetSelected(false);
            m_categoryCur.Refresh();
            proxy.SetSelected(true);
            proxy.Refresh();
            m_categoryCur = proxy;
            m_categorycurrent = ((CategoryListItem)proxy.GetData()).Category;
            RefillList();
        }

        /// <summary>
        /// Each slot handler reads the item at the reported position and sends it to the refresh,
        /// insert or remove path, which applies the category filter.
        /// </summary>
        private void OnSlotChanged(int posInInventory)
        {
            RefreshItem(InventoryManager.GetItemAt(posInInventory));
        }

        private void OnSlotFilled(int posInInventory)
        {
            InsertItem(InventoryManager.GetItemAt(posInInventory));
        }

        private void OnSlotEmptied(int posInInventory)
        {
            RemoveItem(InventoryManager.GetItemAt(posInInventory));
        }

        /// <summary>
        /// Runs when the stop-acting popup from SetVisible is dismissed through its cancel
        /// callback.
        /// </summary>
        private void OnStopActionConfirmed(CallbackUserdata userdata)
        {
            LocalPlayer.GetInstance().StopAction(true, true);
            OpenBag();
        }

        /// <summary>
        /// Finishes opening once the dialog has loaded. It reads m_itemBag, so SetItemBagDlg must
        /// have set it by this point. It sends the room-operate message, shows the dialog, builds
        /// the preview, list and money display, and then dispatches the open event for the guide
        /// system.
        /// </summary>
        private void OnBagLoaded(UnityEngine.Component comp)
        {
            ShopController.SendRoomOperate(true);

            m_itemBag.Show(true);

            LoadPreview();
            RefillList();
            RefreshMoney();

            GlitterManager.GetInstance().Dispatch("OpenItemBag");
        }

        /// <summary>
        /// Guide filter for a list row. For a position search on a group with items, only the first
        /// item's id is compared. In every other case the row is treated as an ItemRow and matches
        /// when any non-empty slot's inventory item has the given ID.
        /// </summary>
        private static bool MatchesGuideItem(RefreshableGroup item, PlayerGuideStep.ListItemGlitter.SeachType type, int id)
        {
            if (PlayerGuideStep.ListItemGlitter.SeachType.Pos == type && item.GetItems().Count > 0)
            {
                return item.GetItems()[0].GetId() == id;
            }

            ItemRow itemRow = item as ItemRow;
            foreach (ItemSlot itemShow in itemRow.Slots)
            {
                if (itemShow != null && InventoryManager.GetItemAt(itemShow.Pos) != null && InventoryManager.GetItemAt(itemShow.Pos).ID == id)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Guide locator. Returns the icon object of the first slot whose inventory item has the
        /// numeric ID in stringId. It returns null when the widget is not an item bag row, the id
        /// is not numeric, the proxy or row is missing, no slot matches, or the widget has fewer
        /// slots than the row.
        /// </summary>
        private static GameObject FindGuideObject(UIListItemBase item, string stringId)
        {
            ItemBagListItemUI actualItem = item as ItemBagListItemUI;

            if (actualItem == null)
            {
                return null;
            }

            if (!ExtendedString.IsNumber(stringId))
            {
                return null;
            }

            IRefreshable itemProxy = item.Proxy;

            if (itemProxy == null)
            {
                return null;
            }

            ItemRow itemRow = itemProxy.GetData() as ItemRow;

            if (itemRow == null)
            {
                return null;
            }

            int id = int.Parse(stringId);

            for (int i = 0; i < itemRow.Slots.Length; ++i)
            {
                if (itemRow.Slots[i] != null && InventoryManager.GetItemAt(itemRow.Slots[i].Pos) != null && InventoryManager.GetItemAt(itemRow.Slots[i].Pos).ID == id && actualItem.slots.Length > i)
                {
                    return actualItem.slots[i].icon.gameObject;
                }
            }

            return null;
        }

        /// <summary>
        /// Filter for batch selling. An item qualifies only when it is sellable, not out of date
        /// and not active.
        /// </summary>
        private static bool CanSell(IvtrItem item)
        {
            return item.CanSell && !item.OutOfDate && !item.Active;
        }

        /// <summary>
        /// Each dictionary entry becomes one GPair with the same key and value. An empty selection
        /// sends nothing.
        /// </summary>
        private static void SendBatchSell(Dictionary<int, int> itemList)
        {
            if (itemList.Count > 0)
            {
                RpcDataVector<LANRAREL.Rpcdata.GPair> itemIDList = new RpcDataVector<LANRAREL.Rpcdata.GPair>();
                foreach (KeyValuePair<int, int> kvp in itemList)
                {
                    itemIDList.Add(new LANRAREL.Rpcdata.GPair()
                    {
                        key = kvp.Key,
                        value = kvp.Value
                    });
                }

                LANRAREL.ItemMultiSell multisellcmd = new LANRAREL.ItemMultiSell()
                {
                    itemlist = itemIDList
                };

                CommandSender.Send(multisellcmd);
            }
        }

        /// <summary>
        /// The preview stays valid only while the bag dialog is shown.
        /// </summary>
        private bool IsPreviewValid()
        {
            return this.IsShown();
        }
    }

    /// <summary>
    /// Keeps m_shieldList as a queue of item copies. Its last entry is the one shown in the
    /// quick-use widget, and the widget is hidden once the queue is empty.
    /// </summary>
    public class ItemQuickUseController : UIControllerBase
    {
        UIItemQuickUseRoot mItemQuickUse = null;
        private List<IvtrItem> m_shieldList = new List<IvtrItem>();

        public ItemQuickUseController(string uiName) : base(uiName)
        {
            InventoryManager.SlotFilled += new InventoryManager.SlotEventHandler(OnGetNewItem);
            InventoryManager.SlotChanged += new InventoryManager.SlotEventHandler(OnItemChanged);
            InventoryManager.SlotEmptied += new InventoryManager.SlotEventHandler(RemoveItemQuickUse);
            // Stacking onto an existing slot is treated like receiving a new item, but only when
            // that position is not queued yet.
            InventoryManager.SlotStacked += new InventoryManager.SlotEventHandler(OnItemStacked);
        }

        /// <summary>
        /// Besides detaching the four handlers, it empties the queue and unloads the widget's icon.
        /// </summary>
        public override void UnregisterEvents()
        {
            InventoryManager.SlotFilled -= new InventoryManager.SlotEventHandler(OnGetNewItem);
            InventoryManager.SlotChanged -= new InventoryManager.SlotEventHandler(OnItemChanged);
            InventoryManager.SlotEmptied -= new InventoryManager.SlotEventHandler(RemoveItemQuickUse);
            InventoryManager.SlotStacked -= new InventoryManager.SlotEventHandler(OnItemStacked);

            m_shieldList.Clear();
            if (null != mItemQuickUse)
                mItemQuickUse.UnloadIcon();
        }

        /// <summary>
        /// Queues a copy of a newly filled item when quick use is allowed and its type is one of
        /// the quick-use types. Count and position are set on the copy explicitly, so the queue
        /// keeps them as they were when the item arrived. CanQuickUse runs before the null check,
        /// and it reads item.ID when the shield config exists.
        /// </summary>
        private void OnGetNewItem(int posInInventory)
        {
            IvtrItem item = InventoryManager.GetItemAt(posInInventory);
            if (CanQuickUse(item) && null != m_shieldList && null != item && IsQuickUseType(item.Type))
            {
                IvtrItem itemClone = item.Clone();
                itemClone.Count = item.Count;
                itemClone.PosInInventory = item.PosInInventory;
                m_shieldList.Add(itemClone);
                ShowQuickUse(true);
            }
        }

        /// <summary>
        /// Reacts only to the queued entry shown last. If the live item has become active while the
        /// queued copy was not, the entry is dropped. Otherwise the widget reloads the icon from
        /// the live item.
        /// </summary>
        private void OnItemChanged(int posInInventory)
        {
            if (IsInList(posInInventory) && IsLast(posInInventory))
            {
                IvtrItem item = InventoryManager.GetItemAt(posInInventory);
                IvtrItem theLastItem = GetLastQueued();
                if (item != null && item.Active && theLastItem != null && !theLastItem.Active)
                {
                    RemoveItemQuickUse(posInInventory);
                }
                else
                    ShowItemQuickUse(posInInventory);
            }
        }

        /// <summary>
        /// Drops the queued entry for a position. When it was the last of several entries, the new
        /// last entry is then passed through OnItemChanged so its icon is shown or, if it became
        /// active, removed as well. Example: queue [A,B] with B removed leaves [A] and redraws A.
        /// The widget is hidden once the queue is empty.
        /// </summary>
        private void RemoveItemQuickUse(int posInInventory)
        {
            if (null != m_shieldList && IsInList(posInInventory))
            {
                bool removeLast = false;

                if (m_shieldList.Count > 1 && IsLast(posInInventory))
                    removeLast = true;

                IvtrItem removedItem = GetItemFromQuickUseList(posInInventory);

                if (null != removedItem)
                    m_shieldList.Remove(removedItem);

                if (removeLast)
                {
                    IvtrItem lastOne = GetLastQueued();

                    if (null != lastOne)
                        OnItemChanged(lastOne.PosInInventory);
                }

                if (m_shieldList.Count == 0)
                {
                    ShowQuickUse(false);
                }
            }
        }

        private void OnItemStacked(int posInInventory)
        {
            if (!IsInList(posInInventory))
                OnGetNewItem(posInInventory);
        }

        /// <summary>
        /// True when any queued copy has this inventory position.
        /// </summary>
        private bool IsInList(int posInInventory)
        {
            if (null != m_shieldList)
            {
                return m_shieldList.Exists((IvtrItem item) =>
                {
                    if (item.PosInInventory == posInInventory)
                    {
                        return true;
                    }

                    return false;
                });
            }

            return false;
        }

        /// <summary>
        /// True only when the queue is not empty and its last entry has this position.
        /// </summary>
        private bool IsLast(int posInInventory)
        {
            if (null != m_shieldList && m_shieldList.Count > 0 && m_shieldList[m_shieldList.Count - 1].PosInInventory == posInInventory)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the newest queued copy, or null when the queue is empty.
        /// </summary>
        public IvtrItem GetLastQueued()
        {
            if (null != m_shieldList && m_shieldList.Count > 0)
            {
                return m_shieldList[m_shieldList.Count - 1];
            }

            return null;
        }

        private IvtrItem GetItemFromQuickUseList(int posInInventory)
        {
            if (null != m_shieldList)
            {
                return m_shieldList.Find((IvtrItem item) =>
                {
                    if (item.PosInInventory == posInInventory)
                    {
                        return true;
                    }

                    return false;
                });
            }

            return null;
        }

        /// <summary>
        /// Removes the shown entry, which also brings up the next one through RemoveItemQuickUse.
        /// </summary>
        public void RemoveLastQueued()
        {
            IvtrItem lastOne = GetLastQueued();
            if (lastOne != null)
            {
                RemoveItemQuickUse(lastOne.PosInInventory);
            }
        }

        private bool IsQuickUseType(ItemType type)
        {
            return type == ItemType.IT_GIFT_BAG_ORDINARY
                || type == ItemType.IT_GIFT_BAG_SELECT
                || type == ItemType.IT_GIFT_BAG_RANDOM
                || type == ItemType.IT_MoneyExp
                || type == default(ItemType)
                || type == ItemType.IT_ADORMENT
                || type == ItemType.IT_FLY_ADORNMENT
                || type == ItemType.IT_LOTTERY_CHARGE;
        }

        /// <summary>
        /// Quick use is refused in PlayRoom worlds, while the activity screen is shown, when the
        /// lottery controller reports GetItemCount as true, or when the item's ID is in the
        /// ShieldItemConfig list.
        /// </summary>
        private bool CanQuickUse(IvtrItem item)
        {
            ShieldItemConfig config = Config.Item<ShieldItemConfig>();
            bool shielded = false;
            if (config != null)
            {
                foreach (int id in config.item_ids)
                {
                    if (id == item.ID)
                    {
                        shielded = true;
                        break;
                    }
                }
            }

            ActivityMainController activity = UIControllerManager.GetUIController<ActivityMainController>("UIActivityMainController");
            TigerLotteryController lottery = UIControllerManager.GetUIController<TigerLotteryController>("UILotteryTigerController");
            if (GameWorld.GetWorldHost().GetWorldType() == WorldType.PlayRoom
                || (activity != null && activity.IsShown())
                || (lottery != null && lottery.GetItemCount())
                || shielded)
            {
                return false;
            }

            return true;
        }

        public override IEnumerator LoadView()
        {
            return null;
        }

        /// <summary>
        /// Loads the widget root before showing or hiding it. The change is only applied if
        /// SetQuickUseRoot has attached the root by the time the load callback runs.
        /// </summary>
        private void ShowQuickUse(bool show)
        {
            UIComponentLoader.GetInstance().Load(typeof(UIItemQuickUseRoot), delegate(UnityEngine.Component go)
            {
                if (mItemQuickUse != null)
                {
                    mItemQuickUse.ShowDlg(show);
                }
            });
        }

        /// <summary>
        /// Reloads the widget icon from the live inventory item, not from the queued copy.
        /// </summary>
        private void ShowItemQuickUse(int posInInventory)
        {
            if (mItemQuickUse != null)
            {
                IvtrItem item = InventoryManager.GetItemAt(posInInventory);
                if (item != null)
                {
                    mItemQuickUse.LoadIcon(item);
                }
            }
        }

        public bool IsShown()
        {
            if (mItemQuickUse != null)
                return mItemQuickUse.IsShow();

            return false;
        }

        public void SetQuickUseRoot(UIItemQuickUseRoot uiContainer)
        {
            mItemQuickUse = uiContainer;
            if (mItemQuickUse == null)
                hasView = false;
            else
                hasView = true;
        }
    }

    /// <summary>
    /// Lets the player pick items with a filter supplied by the caller, then passes the chosen
    /// dictionary to the caller's callback.
    /// </summary>
    public class ItemSelectController : UIControllerBase
    {
        private ItemFilter selectItemCallback;
        private Action<Dictionary<int, int>> sellItemCallback;
        private UIItemSelectDlg m_itemselectdlg;

        public ItemSelectController(string uiName) : base(uiName)
        {
        }

        public void SetSelectDlg(UIItemSelectDlg itemselectdlg)
        {
            m_itemselectdlg = itemselectdlg;
        }

        /// <summary>
        /// The filter and callback are stored before the dialog loads, because GetItems and Submit
        /// use them later. OnDlgLoaded reads m_itemselectdlg, so SetSelectDlg must have set it by
        /// then.
        /// </summary>
        public void Open(ItemFilter sipe, Action<Dictionary<int, int>> sic)
        {
            selectItemCallback = sipe;
            sellItemCallback = sic;
            UIComponentLoader.GetInstance().Load(typeof(UIItemSelectDlg), OnDlgLoaded);
        }

        /// <summary>
        /// Applies the caller's filter on top of the category filter. A null filter lets every
        /// filtered item through.
        /// </summary>
        public List<IvtrItem> GetItems(int category, int limit, SortRule sortRule)
        {
            List<IvtrItem> select_item_inventory_list = new List<IvtrItem>();

            foreach (IvtrItem item in InventoryManager.GetFilteredItems(category, limit, sortRule))
            {
                if (null == selectItemCallback || selectItemCallback(item))
                {
                    select_item_inventory_list.Add(item);
                }
            }

            return select_item_inventory_list;
        }

        public void Submit(Dictionary<int, int> itemList)
        {
            if (null != sellItemCallback)
            {
                sellItemCallback(itemList);
            }
        }

        void OnDlgLoaded(UnityEngine.Component comp)
        {
            m_itemselectdlg.DoModal();
        }

        public delegate bool ItemFilter(IvtrItem item);
    }

    /// <summary>
    /// Holds the unit count chosen for a batch use. It is kept between 1 and the selected item's
    /// count and is sent with ItemUse on confirm.
    /// </summary>
    public class ItemUseController : UIControllerBase
    {
        private int m_currentUseCount;
        private IvtrItem selected_item;
        private UIDlgItemUse m_itemusedlg;

        public ItemUseController(string uiName) : base(uiName)
        {
        }

        public override IEnumerator LoadView()
        {
            return null;
        }

        /// <summary>
        /// Subscribes to a dialog instance only once, so reopening the same dialog does not attach
        /// the handlers twice.
        /// </summary>
        private void Register(UIDlgItemUse itemusedlg)
        {
            if (itemusedlg == m_itemusedlg)
                return;

            m_itemusedlg = itemusedlg;
            m_itemusedlg.onClickAdd += new Action(OnClickAdd);
            m_itemusedlg.onClickConfirm += new Action(OnClickConfirm);
            m_itemusedlg.onClickDec += new Action(OnClickDec);
            m_itemusedlg.onInput += new Action<UIInput>(OnInput);
        }

        public void OpenUseDialog(IvtrItem ivtrItem)
        {
            selected_item = ivtrItem;
            UIComponentLoader.GetInstance().Load(typeof(UIDlgItemUse), OnDlgLoaded);
        }

        /// <summary>
        /// The add and decrease buttons change the count by one, then push it to the dialog. The
        /// second UpdateUseCount call is the overload with no arguments that refreshes the display.
        /// </summary>
        void OnClickAdd()
        {
            UpdateUseCount(m_currentUseCount + 1);
            UpdateUseCount();
        }

        void OnClickDec()
        {
            UpdateUseCount(m_currentUseCount - 1);
            UpdateUseCount();
        }

        /// <summary>
        /// ReadInt receives the current count and the bounds 1 to the item's count. The value goes
        /// through the same clamp as the buttons, but the display is not refreshed here.
        /// </summary>
        void OnInput(UIInput input)
        {
            UpdateUseCount(SpriteHelper.ReadInt(input, m_currentUseCount, 1, selected_item.Count));
        }

        /// <summary>
        /// Sends the chosen count and the item's inventory position, then hides the dialog.
        /// </summary>
        void OnClickConfirm()
        {
            LANRAREL.ItemUse itemuse = new LANRAREL.ItemUse();
            itemuse.count = m_currentUseCount;
            itemuse.pos = selected_item.PosInInventory;
            CommandSender.Send(itemuse);

            if (null != m_itemusedlg)
            {
                m_itemusedlg.Show(false);
            }
        }

        /// <summary>
        /// A value above the item's count keeps the previous count, and a value of zero or less
        /// becomes 1. Example: with 5 units at 5, add gives 6, so it stays 5. At 1, decrease gives
        /// 0, so it becomes 1.
        /// </summary>
        void UpdateUseCount(int _value)
        {
            if (_value > selected_item.Count)
                _value = m_currentUseCount;
            if (_value <= 0)
                _value = 1;

            m_currentUseCount = _value;
        }

        void UpdateUseCount()
        {
            if (null != m_itemusedlg)
            {
                m_itemusedlg.RefreshCount(m_currentUseCount);
            }
        }

        public override void UnregisterEvents()
        {
            if (null != m_itemusedlg)
            {
                m_itemusedlg.onClickAdd -= new Action(OnClickAdd);
                m_itemusedlg.onClickConfirm -= new Action(OnClickConfirm);
                m_itemusedlg.onClickDec -= new Action(OnClickDec);
                m_itemusedlg.onInput -= new Action<UIInput>(OnInput);
            }
        }

        /// <summary>
        /// Registers the loaded dialog, opens it modally and starts the count at all units of the
        /// selected item.
        /// </summary>
        void OnDlgLoaded(UnityEngine.Component comp)
        {
            Register(comp as UIDlgItemUse);

            m_itemusedlg.DoModal();

            m_currentUseCount = selected_item.Count;
            UpdateUseCount();
        }
    }

    /// <summary>
    /// Renews an item by buying its shop entry again. currentMoney holds the balance left after
    /// paying, as computed by the last RefreshMoney.
    /// </summary>
    public class ItemRenewController : UIControllerBase
    {
        private Balance selMoneyType;
        private ShopItem curShopItem;
        private int currentMoney;
        private int item_index;
        private UIItemRenewDlg m_renewdlg;

        public ItemRenewController(string uiName) : base(uiName)
        {
        }

        public void SetRenewDlg(UIItemRenewDlg uIItemRenewDlg)
        {
            m_renewdlg = uIItemRenewDlg;
        }

        /// <summary>
        /// Stops with a hint when the item's ID has no shop entry. Otherwise it defaults to Debit
        /// pricing and remembers the inventory position. After the dialog loads, it shows the item
        /// and computes the price and balance. The callback uses m_renewdlg, so SetRenewDlg must
        /// have set it by then.
        /// </summary>
        public void Open(IvtrItem item)
        {
            IvtrItem item_to_renew = item;
            curShopItem = Shop.FindItemInShop(item_to_renew.ID);
            if (curShopItem == null)
            {
                ShopWords shopwords = Config.Item<ShopWords>();
                MessageBoxService.Show(shopwords.no_item_hint);
                return;
            }

            selMoneyType = Balance.Debit;
            item_index = item_to_renew.PosInInventory;
            UIComponentLoader.GetInstance().Load(typeof(UIItemRenewDlg), delegate(UnityEngine.Component obj)
            {
                m_renewdlg.DoModal();
                m_renewdlg.RefreshItemInfo(item_to_renew);
                RefreshMoney();
            });
        }

        /// <summary>
        /// A negative remainder means the balance does not cover the price, so only a message is
        /// shown. Otherwise ItemRecharge is sent with slot 0 for Debit and 2 for any other choice,
        /// plus the shop entry's currency type, and the dialog is hidden.
        /// </summary>
        public void ConfirmRenew()
        {
            if (currentMoney < 0)
            {
                MessageBoxService.Show(Config.Item<ShopWords>().not_enough_money);
            }
            else
            {
                LANRAREL.ItemRecharge itemrecharge = new LANRAREL.ItemRecharge();
                itemrecharge.pos = item_index;
                itemrecharge.index = curShopItem.GShopID;
                itemrecharge.slot = (sbyte)((selMoneyType == Balance.Debit) ? 0 : 2);
                itemrecharge.currency_type = (byte)curShopItem.MoneyType;
                CommandSender.Send(itemrecharge);
                m_renewdlg.Show(false);
            }
        }

        /// <summary>
        /// Switching the pricing option recomputes the price and remainder at once, so ConfirmRenew
        /// always sees values for the current choice.
        /// </summary>
        public void SetPriceTier(Balance newPayType)
        {
            selMoneyType = newPayType;
            RefreshMoney();
        }

        /// <summary>
        /// Credit uses Price3 and every other option uses Price1. The balance depends on the item's
        /// money type: GameCoin and RBinding use their own balances, RAll sums R and binding money,
        /// and anything else falls back to R money. Example: RAll with R 100 and binding 50 against
        /// a price of 120 leaves currentMoney at 30.
        /// </summary>
        private void RefreshMoney()
        {
            if (m_renewdlg == null)
            {
                return;
            }

            int price = curShopItem.Price1;
            if (selMoneyType == Balance.Credit)
            {
                price = curShopItem.Price3;
            }

            MoneyType moneyType = curShopItem.MoneyType;
            int money = LocalPlayer.GetInstance().GetMoneyR();
            switch (moneyType)
            {
                case MoneyType.GameCoin:
                    money = LocalPlayer.GetInstance().GetMoneyGameCoin();
                    break;
                case MoneyType.RBinding:
                    money = LocalPlayer.GetInstance().GetMoneyBinding();
                    break;
                case MoneyType.RAll:
                    money = LocalPlayer.GetInstance().GetMoneyR() + LocalPlayer.GetInstance().GetMoneyBinding();
                    break;
                default:
                    break;
            }

            m_renewdlg.RefreshLifeTime(selMoneyType);
            m_renewdlg.RefreshMoney(price, money, moneyType);
            currentMoney = money - price;
        }
    }
}
