/*
 * Exercises InventoryManager's slots and the bag controllers that follow them through its static
 * slot events, plus the requests that using or selling items sends to a local Server. Put builds
 * an item from a template and places it, which fires those events; Rows reads the resulting list
 * view back as text. Connect starts the game, wires a listener that collects every request the
 * server hears, and connects ActiveIO. The constructor and Dispose both null the static handlers,
 * so no listener from one test sees another test's placements. Dispose also drops the local
 * player, closes the connection and stops any server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App;
using App.Avatars;
using App.Transforms;
using Chat;
using Data;
using GameServer;
using Inventory;
using LANRAREL;
using LANRAREL.IO;
using Metadata;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The bag: the inventory's slots, the bag's rows kept in step with them by the slot
    /// events, and the requests its items send.</summary>
    public class BagTests : SceneTest
    {
        /// <summary>
        /// Set only by Connect; tests that never connect leave it null, which is why Dispose checks
        /// it.
        /// </summary>
        private Server server;

        public BagTests()
        {
            UIControllerManager.ClearUIController();
            // The handlers are nulled before Initialize and Clear, so controllers left over from
            // another test do not react to this test's setup.
            InventoryManager.SlotFilled = InventoryManager.SlotChanged = InventoryManager.SlotEmptied = InventoryManager.SlotStacked = null;
            InventoryManager.Initialize(20);
            InventoryManager.Clear();
            new LocalPlayer("me", Gender.Female);
        }

        public override void Dispose()
        {
            InventoryManager.SlotFilled = InventoryManager.SlotChanged = InventoryManager.SlotEmptied = InventoryManager.SlotStacked = null;
            LocalPlayer.SetInstance(null);
            // The client connection is closed before the server stops.
            ActiveIO.Close();
            if (server != null) server.Stop();
            base.Dispose();
        }

        /// <summary>Puts an item in the backpack slot (13 is the first), made at the given date.</summary>
        static IvtrItem Put(int pos, int id, int sub, int date, int expire = 0, ItemType type = ItemType.IT_NORMAL, int count = 1)
        {
            // Types from IT_GIFT_BAG_ORDINARY to IT_GIFT_BAG_RANDOM, IT_GIFT_BAG_SELECT among
            // them, become GiftBagIvtrItem; this relies on the enum order. All other types become
            // plain IvtrItem.
            IvtrItem item = type >= ItemType.IT_GIFT_BAG_ORDINARY && type <= ItemType.IT_GIFT_BAG_RANDOM
                ? new GiftBagIvtrItem(new GiftBagTemplate { id = id, name = "bag " + id, element_type = type }, date, expire, null)
                : new IvtrItem(new IvtrItemTemplate { id = id, name = "item " + id, element_type = type }, date, expire, null);
            item.SubCategory0 = sub;
            item.Count = count;
            // Placing an item fires the slot events that keep the bag's rows and the quick-use
            // queue up to date.
            InventoryManager.PlaceItem(pos, item);
            return item;
        }

        /// <summary>The bag's rows as the slots' inventory positions: "15,14,13|12".</summary>
        static string Rows(UIListView list)
        {
            // Each row's non-null slots are joined by commas and rows by "|"; a view showing
            // nothing gives "".
            return string.Join("|", list.Select(p => string.Join(",", ((ItemRow)p.GetData()).Slots.Where(s => s != null).Select(s => s.Pos))));
        }

        /// <summary>Starts the game (its coroutines and message boxes) and connects to the server stand-in;
        /// the requests the server hears are gathered in the list.</summary>
        List<Protocol> Connect()
        {
            Application.dataPath = Assets.Folder;
            DownloadPaths.UpdateUrl = null;
            global::Game.CurProgress = 0f;
            new GameObject("Game").AddComponent<global::Game>();
            Until(() => global::Game.CurProgress == 1f);
            List<Protocol> heard = new List<Protocol>();
            server = new Server();
            // The handler can run off the test thread, so the list is locked here and in every
            // read of it.
            server.RequestReceived += p => { lock (heard) heard.Add(p); };
            // Port 0 is passed to Start and the real port is read back from server.Port.
            server.Start(0);
            ActiveIO.Connect("127.0.0.1", server.Port);
            Until(() => ActiveIO.ConnectSuccess);
            return heard;
        }

        [Fact]
        public void TheBagsRowsTakeNewItemsFirstCloseTheGapOfAnEmptiedSlotAndShowOnlyTheTab()
        {
            Connect();
            ItemBagController bag = new ItemBagController();
            UIListView tabs = new GameObject("tabs").AddComponent<UIListView>();
            UIListView rows = new GameObject("rows").AddComponent<UIListView>();
            bag.InitCategoryList(tabs);
            bag.InitItemList(rows);

            // Slots 13 to 17 get dates equal to their positions, and only slot 15 is in
            // sub-category 2. Newest items come first, three per row: "17,16,15|14,13".
            for (int pos = 13; pos < 18; pos++) Put(pos, 100 + pos, pos == 15 ? 2 : 1, pos);
            Assert.Equal("17,16,15|14,13", Rows(rows));

            // A count set to zero empties the slot, just like placing null, and the rows close the
            // gap.
            InventoryManager.SetItemCount(16, 0);
            Assert.Equal("17,15,14|13", Rows(rows));
            InventoryManager.PlaceItem(17, null);
            Assert.Equal("15,14,13", Rows(rows));

            // tabs[1] shows sub-category 1 only, so 15 drops out.
            bag.SelectCategory(tabs[1]);
            Assert.Equal("14,13", Rows(rows));
            Put(18, 500, 2, 50);
            Put(19, 501, 1, 51);
            // The item with expire 900 appears in neither tab, as the next asserts show.
            Put(20, 502, 1, 52, expire: 900);
            Assert.Equal("19,14,13", Rows(rows));
            bag.SelectCategory(tabs[0]);
            Assert.Equal("19,18,15|14,13", Rows(rows));
        }

        [Fact]
        public void UsingABagItemSendsTheCountItsKindOpensAndABatchSaleOffersOnlyWhatCanBeSold()
        {
            List<Protocol> heard = Connect();
            ItemBagController bag = new ItemBagController();
            Put(13, 1, 1, 1, type: ItemType.IT_GIFT_BAG_ORDINARY, count: 3);
            Put(14, 2, 1, 2, type: ItemType.IT_GIFT_BAG_RANDOM, count: 2);
            GiftBagIvtrItem select = (GiftBagIvtrItem)Put(15, 3, 1, 3, type: ItemType.IT_GIFT_BAG_SELECT);
            select.SelectGiftID = 4;
            // An ordinary bag is used with its whole count (3), a random bag with 1, and a select
            // bag with 1 plus the chosen gift id in reserved1; after the send, the chosen id goes
            // back to -1.
            bag.UseItem(13);
            bag.UseItem(14);
            bag.UseItem(15);
            Until(() => { lock (heard) return heard.Count == 3; });
            Assert.Equal(new[] { "13x3/0", "14x1/0", "15x1/4" }, heard.Cast<ItemUse>().Select(u => u.pos + "x" + u.count + "/" + u.reserved1));
            Assert.Equal(-1, select.SelectGiftID);

            Put(16, 4, 1, 4).CanSell = true;
            // Of the three sellable items, only 16 is offered: 17 has an expiry and 18 is Active.
            Put(17, 5, 1, 5, expire: 900).CanSell = true;
            IvtrItem worn = Put(18, 6, 1, 6);
            worn.CanSell = worn.Active = true;
            bag.ShowItemSelect();
            Until(() => Shown("UIItemSelectDlg/dialog_itemselect"));
            ItemSelectController sell = UIControllerManager.GetUIController<ItemSelectController>("UIItemSelectController");
            Assert.Equal(new[] { 16 }, sell.GetItems(0, 255, SortRule.Available).Select(i => i.PosInInventory));
            // An empty selection sends nothing, so the fourth request heard is the sale of one
            // item from slot 16.
            sell.Submit(new Dictionary<int, int>());
            sell.Submit(new Dictionary<int, int> { { 16, 1 } });
            Until(() => { lock (heard) return heard.Count == 4; });
            ItemMultiSell sold = Assert.IsType<ItemMultiSell>(heard[3]);
            Assert.Equal("16=1", string.Join(",", sold.itemlist.Select(p => p.key + "=" + p.value)));
        }

        [Fact]
        public void TheQuickUsePopupQueuesNewItemsOfItsKindsAndDropsThemOnceUsedOrGone()
        {
            Connect();
            // The quick-use popup checks the world type, so the test world starts in WaitRoom.
            TestWorld world = new TestWorld { Type = WorldType.WaitRoom };
            ItemQuickUseController quick = UIControllerProvider.GetItemQuickUseController();
            Put(13, 1, 1, 1, type: ItemType.IT_GIFT_BAG_ORDINARY);
            // The gift bag is queued and shown; the equipment piece is not queued.
            Put(14, 2, 1, 2, type: ItemType.IT_EQUIP);
            Assert.Equal(13, quick.GetLastQueued().PosInInventory);
            Until(() => Shown("UIItemQuickUseRoot/dialog_quickuse"));
            Assert.Equal("bag 1", Find("UIItemQuickUseRoot/dialog_quickuse/Label_name").GetComponent<UILabel>().text);
            IvtrItem chosen = Put(15, 3, 1, 3, type: ItemType.IT_GIFT_BAG_SELECT);
            // Refilling slot 13 does not put it back at the end of the queue; 15 is still the last
            // queued.
            Put(13, 1, 1, 4, type: ItemType.IT_GIFT_BAG_ORDINARY);
            Assert.Equal(15, quick.GetLastQueued().PosInInventory);

            chosen.Active = true;
            // Once the chosen item is Active, a count change removes it from the queue; emptying
            // slot 13 then leaves the queue empty.
            InventoryManager.SetItemCount(15, 1);
            Assert.Equal(13, quick.GetLastQueued().PosInInventory);
            InventoryManager.PlaceItem(13, null);
            Assert.Null(quick.GetLastQueued());

            // Ids listed in ShieldItemConfig are never queued, and nothing is queued while the
            // world is a PlayRoom.
            Config.Add(new ShieldItemConfig { item_ids = new[] { 5 } });
            Put(16, 5, 1, 5, type: ItemType.IT_GIFT_BAG_RANDOM);
            Assert.Null(quick.GetLastQueued());
            world.Type = WorldType.PlayRoom;
            Put(17, 4, 1, 6, type: ItemType.IT_GIFT_BAG_RANDOM);
            Assert.Null(quick.GetLastQueued());
            world.Type = WorldType.WaitRoom;
            Put(18, 4, 1, 7, type: ItemType.IT_GIFT_BAG_RANDOM);
            Assert.Equal(18, quick.GetLastQueued().PosInInventory);
        }

        [Fact]
        public void TheBagCountsBackpackSlotsOnlyAndGrowsWithItsItemsKept()
        {
            Connect();
            // Slot 2 lies before the backpack's first slot, 13, so it counts toward neither
            // GetUsedCount nor CountValidByID.
            Put(2, 7, 1, 1, type: ItemType.IT_EQUIP);
            Put(13, 7, 1, 2, count: 2);
            // Placing the same id again in slot 13 stacks it: 2 + 3 gives the count of 5 asserted
            // below. That 5 is the whole valid count for id 7, since slot 14's item has an expiry.
            Put(13, 7, 1, 3, count: 3);
            Put(14, 7, 1, 4, expire: 900);
            Put(15, 8, 1, 5);
            Assert.Equal(3, InventoryManager.GetUsedCount());
            Assert.Equal(5, InventoryManager.CountValidByID(7));
            InventoryManager.SetItemCount(2, 0);
            InventoryManager.SetItemCount(15, 0);
            Assert.Equal(2, InventoryManager.GetUsedCount());

            // Slot 34 is valid only after the capacity grows.
            InventoryManager.ExpandCapacity(2);
            Put(34, 9, 1, 6);
            Assert.Equal(9, InventoryManager.GetItemAt(34).ID);
            Assert.Equal(5, InventoryManager.GetItemAt(13).Count);
        }

        /// <summary>
        /// Find is called a second time, so a path that exists but is inactive gives false, and so
        /// does a missing one.
        /// </summary>
        static bool Shown(string path)
        {
            return Find(path) != null && Find(path).activeInHierarchy;
        }
    }
}
