/*
 * Tests the bag dialog against the server. EnterWith hooks the server's request handler so that,
 * when the client asks for its inventory, the single role gets the given items and money. It then
 * opens the bag. Slots and Money read the bag's rows and money labels back as short strings.
 * UntilSlots polls frames until those rows match, and each test then drives use, sell, renew, open
 * and craft actions and checks both the client's inventory and the server's role.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using GameServer;
using LANRAREL;
using Metadata;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The bag from the hall: the inventory and money the server stand-in holds for the new role,
    /// and each change of them asked for in the bag and answered by the server.</summary>
    public class ItemTests : GameTest
    {
        /// <summary>
        /// Object paths of the bag dialog and of its list, where each row is a cloned item_itemInfo
        /// holding up to three slots.
        /// </summary>
        const string Bag = "UIDlgItemBag/dialog_itembag";
        const string Rows = Bag + "/List_item/";

        /// <summary>
        /// The server's role, captured in EnterWith, so tests can assert on the items and money the
        /// server holds.
        /// </summary>
        Role role;

        /// <summary>Enters the hall with a new role that the server gives these items and money as the game
        /// asks for its bag, then opens the bag from the main menu.</summary>
        void EnterWith(int coins, int cash, int bound, params Item[] items)
        {
            StartServer(29000);
            // The handler is attached before EnterHall, so it is in place for the client's first
            // InventoryGet.
            server.RequestReceived += p =>
            {
                // Locks the server state because the handler and the server's own handling both
                // touch the same roles.
                lock (server.State)
                {
                    // Ignores every other request, and an InventoryGet that comes before any role
                    // exists. Single then requires exactly one role.
                    if (!(p is InventoryGet) || server.State.Roles.Count == 0) return;
                    role = server.State.Roles.Values.Single();
                    foreach (Item item in items) role.Put(item);
                    // Money is indexed by MoneyType, and Money() later reads these three back as
                    // R/RBinding/GameCoin.
                    role.Money[(int)MoneyType.GameCoin] = coins;
                    role.Money[(int)MoneyType.R] = cash;
                    role.Money[(int)MoneyType.RBinding] = bound;
                }
            };
            EnterHall("bagger");
            ClickMenuRow("Bag");
            Until(() => Shown(Bag));
        }

        /// <summary>The bag's slots, row by row, as their names and counts: "Rose x2, Lucky star".</summary>
        static string Slots()
        {
            List<string> slots = new List<string>();
            foreach (Transform row in Find(Bag + "/List_item").transform)
            {
                // Hidden rows and slots are pooled leftovers, not items, and are skipped.
                if (!row.gameObject.activeSelf) continue;
                for (int i = 0; i < 3; i++)
                {
                    Transform slot = row.Find("slot" + i);
                    if (!slot.gameObject.activeSelf) continue;
                    string count = slot.Find("Label_count").GetComponent<UILabel>().text;
                    // An empty count label means a single item, so "Rose" has no suffix and a
                    // count of 2 gives "Rose x2".
                    slots.Add(slot.Find("Label_name").GetComponent<UILabel>().text + (count == "" ? "" : " x" + count));
                }
            }
            return string.Join(", ", slots);
        }

        /// <summary>Runs frames until the bag's slots are these.</summary>
        static void UntilSlots(string expected)
        {
            // Polls for up to 300 frames, then asserts anyway, so a mismatch fails with both
            // strings shown.
            for (int i = 0; i < 300 && Slots() != expected; i++) Frames(1);
            Assert.Equal(expected, Slots());
        }

        static string Money()
        {
            // Reads cash, bound cash and game coins in that order: EnterWith(300, 20, 5) shows
            // "20/5/300".
            return Text(Bag + "/Label_moneyR") + "/" + Text(Bag + "/Label_moneyBinding") + "/" + Text(Bag + "/Label_moneyGameCoin");
        }

        /// <summary>Clicks the first slot of the first row (the newest item) and one of its menu's actions.</summary>
        static void OnNewest(string action)
        {
            // Find takes the first clone, which is the top row, so slot0 is the newest item.
            Click(Rows + "item_itemInfo(Clone)/slot0");
            Until(() => Shown(Bag + "/" + action));
            Click(Bag + "/" + action);
        }

        static Item Made(int id, int count = 1, int date = 1, int expire = -1)
        {
            // CreateDate orders the bag newest first, and an ExpireDate of -1 is used for items
            // that do not expire.
            return new Item { Id = id, Count = count, CreateDate = date, CurrencyType = (sbyte)MoneyType.GameCoin, ExpireDate = expire };
        }

        [Fact]
        public void EnteringTheHallFillsTheBagFromTheServerByTabWithTheMoney()
        {
            // The last item expired at second 1000 of the Unix epoch, so it is left out. The rest
            // show by descending CreateDate: 3, 2, then 1.
            EnterWith(300, 20, 5, Made(1004, 2, 1), Made(1101, 1, 2), Made(1006, 1, 3), Made(1005, 1, 4, expire: 1000));
            UntilSlots("Party hat, Starter gift bag, Rose x2");
            Assert.Equal("20/5/300", Money());
            // No item is chosen yet, so none of an item's actions is offered.
            Assert.DoesNotContain(new[] { "Button_use", "Button_sell", "Button_renew" }, button => Shown(Bag + "/" + button));
            Assert.Equal(13, Inventory.InventoryManager.GetBackpackItemsByID(1004).Single().PosInInventory);

            List<Transform> tabs = Find(Bag + "/List_category").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
            // The second visible tab filters the bag down to the one item in its category.
            tabs[1].SendMessage("OnClick");
            UntilSlots("Rose x2");
        }

        [Fact]
        public void ItemsAreUsedOneOrACountAtATimeAndSoldOneOrSeveralForTheirPrice()
        {
            EnterWith(0, 0, 0, Made(1004, 3, 1), Made(1005, 1, 2), Made(1002, 5, 3));
            UntilSlots("Energy drink x5, Lucky star, Rose x3");

            OnNewest("Button_use");
            Until(() => Shown("UIDlgItemUse/dialog_itemuse"));
            // The use dialog starts at the full count, 5. Two minus clicks make it 3, which leaves
            // 2.
            Assert.Equal("5", Find("UIDlgItemUse/dialog_itemuse/Input").GetComponent<UIInput>().text);
            Click("UIDlgItemUse/dialog_itemuse/Button_minus");
            Click("UIDlgItemUse/dialog_itemuse/Button_minus");
            Click("UIDlgItemUse/dialog_itemuse/Button_confirm");
            UntilSlots("Energy drink x2, Lucky star, Rose x3");

            OnNewest("Button_sell");
            // Selling the whole stack of two adds 4 coins, and the sell button hides because no
            // item is chosen anymore.
            Until(() => Slots() == "Lucky star, Rose x3" && Money() == "0/0/4");
            Assert.False(Shown(Bag + "/Button_sell"));

            Click(Bag + "/Button_batchSell");
            Until(() => Shown("UIItemSelectDlg/dialog_itemselect"));
            // Two kinds of item and 4 pieces in total, the single Lucky star plus 3 Roses, are
            // offered for the batch sale.
            Assert.Equal("2/4", Text("UIItemSelectDlg/dialog_itemselect/Label_items") + "/" + Text("UIItemSelectDlg/dialog_itemselect/Label_pieces"));
            Click("UIItemSelectDlg/dialog_itemselect/Button_confirm");
            Until(() => Slots() == "" && Money() == "0/0/41");
            Assert.Empty(role.Items);
        }

        [Fact]
        public void AnExpiringItemIsRenewedForTheTermChosenInItsShopCurrencyUnlessTheMoneyIsShort()
        {
            // Expires an hour from now, so the item is still valid and can be renewed.
            int expire = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3600;
            EnterWith(0, 30, 0, Made(1006, 1, 1, expire: expire));
            UntilSlots("Party hat");

            OnNewest("Button_renew");
            Until(() => Shown("UIItemRenewDlg/dialog_renew"));
            Assert.Equal("10/30", Text("UIItemRenewDlg/dialog_renew/Label_price") + "/" + Text("UIItemRenewDlg/dialog_renew/Label_money"));
            // Switching the payment raises the price from 10 to 25. Paying it out of 30 cash
            // leaves the "5/0/0" checked next.
            Click("UIItemRenewDlg/dialog_renew/Button_credit");
            Assert.Equal("25", Text("UIItemRenewDlg/dialog_renew/Label_price"));
            Click("UIItemRenewDlg/dialog_renew/Button_confirm");
            Until(() => Money() == "5/0/0");
            // The renewal adds 30 days, in seconds, to the old expiry on the server, and the
            // client's slot 13 catches up after it.
            Assert.Equal(expire + 30 * 24 * 3600, role.Items.Values.Single().ExpireDate);
            Until(() => Inventory.InventoryManager.GetItemAt(13).ExpireDate == expire + 30 * 24 * 3600);

            OnNewest("Button_renew");
            // With only 5 cash left, the dialog warns before confirming, and the server then
            // refuses with no money taken.
            Until(() => Shown("UIItemRenewDlg/dialog_renew") && Text("UIItemRenewDlg/dialog_renew/Label_money") == "5");
            Assert.True(Shown("UIItemRenewDlg/dialog_renew/Label_notEnough"));
            Click("UIItemRenewDlg/dialog_renew/Button_confirm");
            Until(() => MessageShown("Not enough money."));
            Click("UIMessageBoxRoot/dialog_messagebox/Button_confirm");
            Assert.Equal("5/0/0", Money());
            // The back key closes the renewal opened over the bag first.
            Back();
            Assert.False(Shown("UIItemRenewDlg/dialog_renew/Label_price"));
            Assert.True(Shown(Bag + "/Button_batchSell"));
        }

        [Fact]
        public void AnExpandCardIsUsedUpGiftBagsOpenIntoTheirGiftsOneChosenInTheViewerAndANewGiftIsOfferedForQuickUse()
        {
            EnterWith(0, 0, 0, Made(1102, 1, 1), Made(1101, 2, 2), Made(1003, 1, 3));
            UntilSlots("Bag expansion card, Starter gift bag x2, Choice gift bag");

            OnNewest("Button_use");
            Until(() => MessageShown("Use an expansion card to add 1 slot to the bag?"));
            Click("UIMessageBoxRoot/dialog_messagebox/Button_confirm");
            UntilSlots("Starter gift bag x2, Choice gift bag");
            // One added slot is checked as 49 + 13 against the client's capacity.
            Assert.Equal(49 + 13, Inventory.InventoryManager.GetCapacity());

            OnNewest("Button_use");
            // Both starter bags in the stack open at once, and each lists its own gifts in the
            // message.
            Until(() => MessageShown("Rose x1, Lucky star x1, Rose x1, Lucky star x1"));
            UntilSlots("Lucky star x2, Rose x2, Choice gift bag");
            Click("UIMessageBoxRoot/dialog_messagebox/Button_confirm");
            // Closing the message offers the new gift for quick use. Using it consumes one of the
            // two Lucky stars.
            Until(() => Shown("UIItemQuickUseRoot/dialog_quickuse"));
            Assert.Equal("Lucky star", Text("UIItemQuickUseRoot/dialog_quickuse/Label_name"));
            Click("UIItemQuickUseRoot/dialog_quickuse/Button_use");
            UntilSlots("Lucky star, Rose x2, Choice gift bag");

            // slot2 of the top row is the choice gift bag, the third item shown.
            Click(Rows + "item_itemInfo(Clone)/slot2");
            Until(() => Shown(Bag + "/Button_use"));
            Click(Bag + "/Button_use");
            Until(() => Shown("UISyntheticRoot/dialog_giftbag"));
            Assert.Equal("Choice gift bag: Energy drink", Text("UISyntheticRoot/dialog_giftbag/Label_name") + ": " + Text("UISyntheticRoot/dialog_giftbag/Label_gift"));
            // The viewer cycles through the bag's gifts, and opening it gives the one currently
            // shown.
            Click("UISyntheticRoot/dialog_giftbag/Button_next");
            Assert.Equal("Party hat", Text("UISyntheticRoot/dialog_giftbag/Label_gift"));
            Click("UISyntheticRoot/dialog_giftbag/Button_open");
            UntilSlots("Party hat, Lucky star, Rose x2");
        }

        [Fact]
        public void AFormulaCraftedShowsItsItemAndARefusedOneTheServersError()
        {
            EnterWith(60, 0, 0, Made(1004, 1, 1), Made(1005, 1, 2));
            UntilSlots("Lucky star, Rose");
            // Nothing of the first commit opens the crafting dialog: it is opened as its controller offers.
            UIControllerProvider.GetSyntheticController().OpenSynthetic("Star bouquet", (ItemSyntheticFormulaTemplate)Template.GetValue(6001));
            Until(() => Shown("UISyntheticRoot/dialog_synthetic"));
            Click("UISyntheticRoot/dialog_synthetic/Button_synthetic");
            Until(() => Text("UISyntheticRoot/dialog_synthetic/Label_result") == "Star bouquet");
            UntilSlots("Star bouquet");
            // Crafting consumes both held items and 50 of the 60 coins.
            Until(() => Money() == "0/0/10");

            Click("UISyntheticRoot/dialog_synthetic/Button_synthetic");
            // The same formula run again has no items left, so the server's refusal text shows in
            // the result label.
            Until(() => Text("UISyntheticRoot/dialog_synthetic/Label_result") == "You do not hold the items this needs.");
        }
    }
}
