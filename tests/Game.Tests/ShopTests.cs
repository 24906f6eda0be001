using System.Collections.Generic;
using System.Linq;
using App.Avatars;
using Chat;
using Inventory;
using Metadata;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The shop of the started game, from the hall, against the server stand-in: a new role holds
    /// 50 cash, 30 bound cash and 1000 game coins; its items are the female entries of the shipped shop.</summary>
    public class ShopTests : GameTest
    {
        const string Shop = "UIShopRoot/dialog_shop/";
        const string Cart = "UIShoppingCartRoot/dialog_shoppingcart/";
        const string Box = "UIMessageBoxRoot/dialog_messagebox/";
        const string Menu = "UIMainMenuRoot/dialog_limitGameTypesBar/";

        void OpenShop()
        {
            // The item hint shown after entering the hall is clicked through before the left menu
            // button opens the menu.
            EnterHall("shopper");
            Until(() => Shown("UIItemHintDlg/dialog_itemhint"));
            Click("UIItemHintDlg/dialog_itemhint/ModelPanel");
            Click(Menu + "ImageButton_left");
            ClickMenuRow("Shop");
            // The shop counts as open only once its list has rows and the coin label shows the
            // starting 1000, so later steps see the server's money.
            UntilServed(() => Shown(Shop + "list_item") && Names(Shop + "list_item").Count > 0 && Text(Shop + "subdialog_G/Label_coin_G_value") == "1000");
        }

        /// <summary>The rows of a list, in its order, as the player's "path#n" names them.</summary>
        static List<GameObject> Rows(string list)
        {
            // Returns the children in hierarchy order, skipping inactive ones.
            return Find(list).transform.Cast<Transform>().Select(t => t.gameObject).Where(go => go.activeSelf).ToList();
        }

        static List<string> Names(string list)
        {
            // Every active row needs a Label_name child with a UILabel, or this throws.
            return Rows(list).Select(row => row.transform.Find("Label_name").GetComponent<UILabel>().text).ToList();
        }

        static void ClickRow(string list, string name)
        {
            // First throws when no active row has the name, which fails the test at this click
            // rather than at a later wait.
            Rows(list).First(row => row.transform.Find("Label_name").GetComponent<UILabel>().text == name).SendMessage("OnClick");
        }

        static string[] Costs()
        {
            // Same order as Money: cash, bound cash, game coins.
            return new[] { Text(Cart + "Label_cost_R"), Text(Cart + "Label_cost_RBinding"), Text(Cart + "Label_cost_G") };
        }

        static int[] Money()
        {
            LocalPlayer player = LocalPlayer.GetInstance();
            return new[] { player.GetMoneyR(), player.GetMoneyBinding(), player.GetMoneyGameCoin() };
        }

        /// <summary>Waits for the message box's text and answers it with its confirm button.</summary>
        static void Answer(string text)
        {
            // Because && binds tighter than ||, the wait ends when the expected text shows; if the
            // box shows any other text, Fail throws and names that text instead of letting the
            // wait time out.
            UntilServed(() => MessageShown(text) || Shown(Box + "Label_content") && Text(Box + "Label_content") != text && Fail(Text(Box + "Label_content")));
            Click(Box + "Button_confirm");
        }

        static bool Fail(string shown)
        {
            // Never returns; its bool type lets it stand inside the wait's expression.
            throw new System.Exception("shown: " + shown);
        }

        void OpenCartWith(params string[] items)
        {
            // Clicking a row a second time removes it again, as the first test shows, so each name
            // should be given only once.
            foreach (string item in items) ClickRow(Shop + "list_item", item);
            Click(Shop + "Button_quickStart");
            // The wait needs the cart to list exactly one row per name given.
            Until(() => Shown(Cart + "list_item") && Rows(Cart + "list_item").Count == items.Length);
        }

        [Fact]
        public void TheShopShowsItsTabsAndTheGendersItemsAndTheTriedOnItemIsWornAndInTheCart()
        {
            OpenShop();
            // The default tab lists all nine female entries in shop order.
            Assert.Equal(new[] { "Slot ticket", "Party hat", "Red dress", "Pink skirt", "White sandals", "Ponytail", "Gold gown", "Rename card", "Halo" }, Names(Shop + "list_item"));
            Assert.Equal(new[] { "50", "30", "1000" }, new[] { Text(Shop + "subdialog_R_golden/Label_coin_RGolden_value"),
                Text(Shop + "subdialog_R_blue/Label_coin_RBlue_value"), Text(Shop + "subdialog_G/Label_coin_G_value") });

            // The third tab lists the tops.
            Rows(Shop + "list_category")[2].SendMessage("OnClick");
            Until(() => Names(Shop + "list_item").SequenceEqual(new[] { "Party hat", "Red dress", "Gold gown" }));
            // Only the chosen tab's checkmark is active.
            Assert.True(Rows(Shop + "list_category")[2].transform.Find("Checkmark").gameObject.activeSelf);
            Assert.False(Rows(Shop + "list_category")[0].transform.Find("Checkmark").gameObject.activeSelf);

            // The male box turns the tops into the male ones, keeping Party hat, which is listed
            // for both; the female box brings back the first list.
            Click(Shop + "Checkbox_male");
            Until(() => Names(Shop + "list_item").SequenceEqual(new[] { "Party hat", "Blue jacket" }));
            Click(Shop + "Checkbox_female");
            Until(() => Names(Shop + "list_item").SequenceEqual(new[] { "Party hat", "Red dress", "Gold gown" }));

            ClickRow(Shop + "list_item", "Red dress");
            // Clicking a row puts the piece, 3111, on the shop's actor and in the cart; a second
            // click takes it off both.
            Assert.NotNull(ShopController.GetActor().Character.GetItemById(3111));
            Assert.Equal("Cart(1)", Text(Shop + "Button_quickStart/Label"));
            // The row's checkmark is only checked after two frames.
            Frames(2);
            Assert.True(Rows(Shop + "list_item")[1].transform.Find("Checkmark").gameObject.activeSelf);
            ClickRow(Shop + "list_item", "Red dress");
            Assert.Null(ShopController.GetActor().Character.GetItemById(3111));
            Assert.Equal("Cart(0)", Text(Shop + "Button_quickStart/Label"));

            // Closed from the menu, the shop is left as its close button leaves it: the cart emptied.
            ClickRow(Shop + "list_item", "Red dress");
            // Clicking the menu's Shop row while the shop is open closes it, and reopening it
            // shows an empty cart.
            ClickMenuRow("Shop");
            Assert.False(Shown(Shop + "list_item"));
            ClickMenuRow("Shop");
            Until(() => Shown(Shop + "list_item"));
            Assert.Equal("Cart(0)", Text(Shop + "Button_quickStart/Label"));
            Click(Shop + "Button_close");
            Assert.False(Shown(Shop + "list_item"));
        }

        [Fact]
        public void TheCartTotalsEachCurrencyAndTheBoughtItemsAreInTheBagAndPaid()
        {
            OpenShop();
            OpenCartWith("Red dress", "Pink skirt", "White sandals", "Ponytail");
            // Bound cash pays the skirt (20) and 10 of the all-cash ponytail, cash the dress and the other 15.
            Assert.Equal(new[] { "45", "30", "100" }, Costs());
            // The third row is the sandals: removing it leaves cash and bound cash as they were
            // and drops the 100 game coins to 0.
            Rows(Cart + "list_item")[2].transform.Find("Button_remove").SendMessage("OnClick");
            Until(() => Rows(Cart + "list_item").Count == 3);
            Assert.Equal(new[] { "45", "30", "0" }, Costs());

            Click(Cart + "Button_buy");
            Answer("Bought. The items are in your bag.");
            // Paid from 50, 30 and 1000: 45 cash leaves 5, 30 bound cash leaves 0, and no coins
            // are spent.
            UntilServed(() => Money().SequenceEqual(new[] { 5, 0, 1000 }));
            // Ids 3111 to 3114 follow the cart order of dress, skirt, sandals and ponytail, so
            // only the removed sandals is missing.
            Assert.Equal(new[] { 1, 1, 0, 1 }, new[] { 3111, 3112, 3113, 3114 }.Select(InventoryManager.CountValidByID));
            // The shop's cash label follows the new money, and the cart is closed and emptied
            // after the purchase.
            Assert.Equal("5", Text(Shop + "subdialog_R_golden/Label_coin_RGolden_value"));
            Assert.False(Shown(Cart + "list_item"));
            Assert.Equal("Cart(0)", Text(Shop + "Button_quickStart/Label"));
        }

        [Fact]
        public void ACartTheRoleCannotPayAsksForARechargeThatTheBillingServiceLeavesUnpaid()
        {
            OpenShop();
            OpenCartWith("Gold gown");
            Click(Cart + "Button_buy");
            // A price of 80 against 50 cash asks for a recharge instead of paying.
            Until(() => MessageShown("This costs 80 cash; you hold 50. Recharge now?"));
            Click(Box + "Button_confirm");
            Until(() => Shown("UIRechargeRoot/dialog_recharge"));
            // The recharge goes through the dialog, yet five frames later the money and the bag
            // are unchanged, so nothing was paid or bought.
            Click("UIRechargeRoot/dialog_recharge/Button_offer_30");
            Click("UIRechargeRoot/dialog_recharge/Button_confirm");
            Until(() => !Shown("UIRechargeRoot/dialog_recharge"));
            Frames(5);
            Assert.Equal(new[] { 50, 30, 1000 }, Money());
            Assert.Equal(0, InventoryManager.CountValidByID(3115));

            Click(Cart + "Button_close");
            // The shop's own recharge button opens the same dialog.
            Click(Shop + "Button_recharge");
            Until(() => Shown("UIRechargeRoot/dialog_recharge"));
        }

        [Fact]
        public void ACartOfTheOtherGendersItemsIsNotBought()
        {
            OpenShop();
            // Under the male box the female role can still put a male piece in the cart; the
            // purchase is refused with the gender message and the money stays the same.
            Click(Shop + "Checkbox_male");
            Until(() => Names(Shop + "list_item").Contains("Blue jacket"));
            OpenCartWith("Blue jacket");
            Click(Cart + "Button_buy");
            Answer("The cart holds items for the other gender.");
            Frames(5);
            Assert.Equal(new[] { 50, 30, 1000 }, Money());
        }

        [Fact]
        public void TheCartIsGivenToARoleByNameAndPaidInCashButNotToAnUnknownName()
        {
            StartServer(29000);
            // Role 90 is added before the shop opens, so a gift can be sent to its name.
            server.State.AddRole(90, "Mei Star");
            OpenShop();
            OpenCartWith("Pink skirt", "White sandals");
            Click(Cart + "Button_give");
            Until(() => Shown("UIGiveDlg/dialog_give"));
            // The gift text is filled in with the sender's name, the name this account's role
            // gets.
            Assert.Equal("A gift from Ann Lee", Find("UIGiveDlg/dialog_give/Input_content").GetComponent<UIInput>().text);
            Type("UIGiveDlg/dialog_give/Input_friendName", "Nobody");
            Click("UIGiveDlg/dialog_give/Button_confirm");
            // The cash notice comes before the name is checked, so even an unknown name asks
            // first; the refusal then closes the give dialog.
            Answer("Items priced in bound cash are paid in cash when given. Send them?");
            Answer("No role has that name.");
            Assert.False(Shown("UIGiveDlg/dialog_give"));

            Click(Cart + "Button_give");
            Until(() => Shown("UIGiveDlg/dialog_give"));
            Type("UIGiveDlg/dialog_give/Input_friendName", "Mei Star");
            Click("UIGiveDlg/dialog_give/Button_confirm");
            Answer("Items priced in bound cash are paid in cash when given. Send them?");
            Answer("The gift is sent.");
            // The skirt's 20 paid in cash leaves 30 of 50, bound cash stays at 30, and the
            // sandals' 100 coins leave 900.
            UntilServed(() => Money().SequenceEqual(new[] { 30, 30, 900 }));
            // The receiver holds the two pieces and one mail for the gift.
            Assert.Equal(new[] { 3112, 3113 }, server.State.Roles[90].Items.Values.Select(item => item.Id));
            Assert.Single(server.State.Roles[90].UserMails);
        }

        [Fact]
        public void APieceBoughtLastsTheWeekItsPriceBuysAndTheBagRenewsIt()
        {
            const string Bag = "UIDlgItemBag/dialog_itembag/", Renew = "UIItemRenewDlg/dialog_renew/";
            OpenShop();
            OpenCartWith("Ponytail");
            Click(Cart + "Button_buy");
            Answer("Bought. The items are in your bag.");
            // The ponytail's 25 comes wholly from bound cash, 30 down to 5, and cash is untouched.
            UntilServed(() => Money().SequenceEqual(new[] { 50, 5, 1000 }));
            GameServer.Item piece = server.State.Roles.Values.Single().Items.Values.Single();
            // piece is the server's own item object, which is read again after the renewal; 7 *
            // 86400 seconds is one week.
            Assert.Equal(7 * 86400, piece.ExpireDate - piece.CreateDate);

            Click(Cart + "Button_close");
            ClickMenuRow("Shop");
            ClickMenuRow("Bag");
            Until(() => Shown(Bag + "List_item/item_itemInfo(Clone)/slot0"));
            Click(Bag + "List_item/item_itemInfo(Clone)/slot0");
            Until(() => Shown(Bag + "Button_renew"));
            Click(Bag + "Button_renew");
            Until(() => Shown(Renew + "Label_price"));
            // The renewal costs 25 against 55 held, that is 50 cash plus 5 bound cash.
            Assert.Equal("25/55", Text(Renew + "Label_price") + "/" + Text(Renew + "Label_money"));
            Click(Renew + "Button_confirm");
            // The 5 bound cash is spent first and 20 comes from cash, leaving 30 and 0, and the
            // piece gains another week for 14 days in all.
            UntilServed(() => Money().SequenceEqual(new[] { 30, 0, 1000 }));
            Assert.Equal(14 * 86400, piece.ExpireDate - piece.CreateDate);
        }

        [Fact]
        public void AGiftToAPlayerOnlineIsInHisBagAtOnce()
        {
            EnterHall("shopper");
            UntilServed(() => Money()[2] == 1000);
            // Shop index 5101 is the entry that reaches the receiver's bag as 3111, the red dress.
            LANRAREL.ItemShoppingSend gift = new LANRAREL.ItemShoppingSend { receiver_name = new LANRAREL.Common.Octets("Ann Lee") };
            gift.details.Add(new LANRAREL.Rpcdata.ShoppingDetail { gshop_idx = 5101, count = 1 });
            using (Peer bob = new Peer(server, 90, "Bob Ray"))
            {
                // Bob's cash is set under the server lock, the same lock the tests take around
                // other uses of the state.
                lock (server.State) bob.Role.Money[(int)MoneyType.R] = 50;
                bob.Send(gift);
                UntilServed(() => InventoryManager.CountValidByID(3111) == 1);
            }
            // Bob pays 30, the red dress's cash price seen in the cart totals.
            Assert.Equal(20, server.State.Roles[90].GetMoney((int)MoneyType.R));
        }

        [Fact]
        public void APieceUsedFromTheBagIsWornFromThenOnAndThePreviewRunsTheStateScriptOfTheSlot56Piece()
        {
            StartServer(29000);
            // The wearer account points at role 900, the role Bob's peer plays, so the later login
            // takes that role.
            server.State.AddAccount("wearer", "pw").RoleId = 900;
            using (Peer bob = new Peer(server, 900, "Bob"))
            {
                // Bob wears the girl's hair; the ponytail takes its place, which goes back to the backpack.
                lock (server.State)
                {
                    bob.Role.Equipment.Add(3101);
                    bob.Role.Put(new GameServer.Item { Id = 3114 });
                    bob.Role.Put(new GameServer.Item { Id = 3301 });
                }
                // Backpack positions follow the Put order: the ponytail first, then 3301.
                bob.Send(new LANRAREL.ItemUse { pos = InventoryManager.BackpackOffset, count = 1 });
                bob.Send(new LANRAREL.ItemUse { pos = InventoryManager.BackpackOffset + 1, count = 1 });
                // Using the ponytail returns the worn 3101 to the backpack, and using 3301 brings
                // a use notice; the worn list ends as the two new pieces.
                Assert.NotNull(bob.Last<LANRAREL.ItemObstainNotify>(n => n.id == 3101));
                Assert.NotNull(bob.Last<LANRAREL.ItemUseNotify>(n => n.id == 3301));
                lock (server.State) Assert.Equal(new[] { 3114, 3301 }, bob.Role.Equipment);
            }
            // Logged in, Bob wears them; in a room, the bag's preview shows him and the halo's Stand state shows its glow.
            LogInToHall("wearer");
            CreateRoom();
            Click(Menu + "ImageButton_left");
            ClickMenuRow("Bag");
            // Only the Glow object's becoming active is awaited; no other part of the preview is
            // checked.
            Until(() => Active("Glow"));
        }

        [Fact]
        public void TheRenameCardIsBoughtQuicklyWhenTheRoleHoldsNone()
        {
            EnterHall("renamer");
            UntilServed(() => Money()[2] == 1000);
            // The rename's check, as the own card's rename button makes it.
            Assert.True(FastBuyController.CheckItemCountForPurchase(Config.Item<PersonalInfoString>().modifyNameCardItemId, 1));
            // A true check with no card held raises the buy prompt.
            Until(() => MessageShown("You have no Rename card. Buy one?"));
            Click(Box + "Button_confirm");
            Until(() => Shown("UIFastBuyDlg/dialog_fastbuy"));
            // The quick buy shows one card at 10, charged wholly to bound cash.
            Assert.Equal(new[] { "Rename card", "1", "10", "0", "10" }, new[] { "Label_name", "Label_count", "Label_price", "Label_cost_R", "Label_cost_RBinding" }
                .Select(label => Text("UIFastBuyDlg/dialog_fastbuy/" + label)));
            Click("UIFastBuyDlg/dialog_fastbuy/Button_confirm");
            Answer("Bought. The items are in your bag.");
            UntilServed(() => InventoryManager.CountValidByID(1001) == 1);
            // Bound cash falls from 30 to 20, while cash and coins are untouched.
            Assert.Equal(new[] { 50, 20, 1000 }, Money());
            // With a card now held under id 1001, the same check returns false.
            Assert.False(FastBuyController.CheckItemCountForPurchase(1001, 1));
        }
    }
}
