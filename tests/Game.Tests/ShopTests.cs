using System.Collections.Generic;
using System.Linq;
using App;
using App.Avatars;
using App.Transforms;
using Chat;
using Data;
using GameServer;
using LANRAREL;
using LANRAREL.IO;
using Metadata;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The shop's cart, quick purchase and gifts of a started game, logged in as a role of the
    /// server stand-in, with the screens built as their interface levels lay them out.</summary>
    public class ShopTests : SceneTest
    {
        class Row : UIListItemBase { }

        private readonly Server server = new Server();
        private readonly List<Protocol> received = new List<Protocol>();

        public ShopTests()
        {
            Application.dataPath = Assets.Folder;
            DownloadPaths.UpdateUrl = null;
            UIControllerManager.ClearUIController();
            ActiveIO.Close();
            global::Game.CurProgress = 0f;
            new GameObject("Game").AddComponent<global::Game>();
            Until(() => GameWorld.GetWorldHost() is LoginWorld2 && UIRootObjectMananger.GetRoot("MBRootLogin") != null);
            ShopWords words = Config.Item<ShopWords>();
            words.ask_when_need_recharge = "Recharge {0}? You hold {1}."; words.hint_buy_wrong_gender = "wrong gender"; words.no_item_hint = "no such item";
            words.no_item_in_shopcart = "cart empty"; words.not_enough_money = "not enough"; words.send_success = "sent"; words.will_send_all_items = "send all?";
            words.hint_give_rbind_item_will_cost_r = "bound costs R";
            Shop.Init(new[] { Entry(101, 5001, MoneyType.RAll, Gender.Both, 80), Entry(102, 5002, MoneyType.R, Gender.Both, 10, 0, 25), Entry(103, 5003, MoneyType.GameCoin, Gender.Male, 5) });

            server.State.AddRole(7, "Mei");
            server.State.AddRole(8, "Lan");
            server.RequestReceived += p => { lock (received) received.Add(p); };
            server.Start(0);
            ActiveIO.Connect("127.0.0.1", server.Port);
            Until(() => ActiveIO.ConnectSuccess || ActiveIO.ConnectError);
            SelectRole select = (SelectRole)Protocol.Create(SelectRole.PROTOCOL_TYPE);
            select.roleid = 7;
            CommandSender.Send(select);

            new LocalPlayer("Mei", Gender.Female).SetPlayerName("Mei");
            Money(100, 50, 0);
            UIControllerProvider.GetShopController();
            UIControllerProvider.GetShoppingCartController();
        }

        public override void Dispose()
        {
            ActiveIO.Close();
            server.Stop();
            base.Dispose();
        }

        static ShopItemTemplate Entry(int id, int item, MoneyType money, Gender gender, params int[] prices)
        {
            return new ShopItemTemplate { id = id, item_id = item, money_type = money, gender = gender, prices = prices };
        }

        static void Money(int r, int binding, int gameCoin)
        {
            LocalPlayer.GetInstance().SetMoneyR(r);
            LocalPlayer.GetInstance().SetMoneyBinding(binding);
            LocalPlayer.GetInstance().SetMoneyGameCoin(gameCoin);
        }

        /// <summary>An interface level's root with one dialog holding the named items, as the level lays them out.</summary>
        static GameObject Screen(string root, string dialog, params string[] items)
        {
            GameObject go = new GameObject(root);
            GameObject dlg = Child(go, dialog);
            foreach (string name in items)
            {
                GameObject item = Child(dlg, name);
                if (name.StartsWith("Label")) item.AddComponent<UILabel>();
                if (name.StartsWith("Input")) item.AddComponent<UIInput>();
                if (name.StartsWith("Button")) item.AddComponent<UIButton>();
                if (name.StartsWith("list"))
                {
                    Child(item, "item").SetActive(false);
                    item.AddComponent<UIList>();
                    UIListView list = item.AddComponent<UIListView>();
                    list.SetPrefabType<Row>("item");
                    list.DefaultItemType = "item";
                }
            }
            return dlg;
        }

        static GameObject CartScreen()
        {
            GameObject dlg = Screen("UIShoppingCartRoot", "dialog_shoppingcart", "list_item", "Label_cost_R", "Label_cost_RBinding", "Label_cost_G",
                "Label_own_R", "Label_own_RBinding", "Label_own_G", "Button_buy", "Button_give", "Button_close");
            dlg.transform.parent.gameObject.AddComponent<UIShoppingCartRoot>();
            dlg.SetActive(false);
            return dlg;
        }

        /// <summary>A dialog of type T alone under the level's root named after it.</summary>
        static GameObject Dialog<T>(string dialog, params string[] items) where T : MBDlgBase
        {
            GameObject dlg = Screen(typeof(T).Name, dialog, items);
            dlg.transform.parent.gameObject.AddComponent<MBRootBase>();
            dlg.AddComponent<T>().Init();
            dlg.SetActive(false);
            return dlg;
        }

        static string Text(GameObject dlg, string item)
        {
            return dlg.transform.Find(item).GetComponent<UILabel>().text;
        }

        static void Click(GameObject dlg, string item)
        {
            dlg.transform.Find(item).gameObject.SendMessage("OnClick");
        }

        static GameObject MessageBox()
        {
            GameObject root = UIRootObjectMananger.GetRoot("UIMessageBoxRoot");
            return root == null ? null : root.transform.Find("dialog_messagebox").gameObject;
        }

        /// <summary>The text of the message box once it shows one, answered with its confirm button.</summary>
        static string Answer()
        {
            Until(() => MessageBox() != null && MessageBox().activeSelf);
            string text = Text(MessageBox(), "Label_content");
            Click(MessageBox(), "Button_confirm");
            return text;
        }

        List<T> Sent<T>(int count) where T : Protocol
        {
            Until(() => { lock (received) return received.OfType<T>().Count() >= count; });
            Frames(3);
            lock (received) return received.OfType<T>().ToList();
        }

        /// <summary>Each purchase sent: entry, count, price slot and currency.</summary>
        List<string> Bought()
        {
            return Sent<ItemShopping>(2).ConvertAll(b => b.detail.gshop_idx + " x" + b.detail.count + " slot " + b.detail.slot + " in " + b.currency_type);
        }

        [Fact]
        public void TheCartPaysAllRPricesFromBoundMoneyFirstAndBuysEachEntryAtItsChosenPrice()
        {
            GameObject cart = CartScreen();
            ShoppingCartController controller = UIControllerProvider.GetShoppingCartController();
            controller.AddItemsToCart(new[] { 5001, 5002 }, new[] { 1, 2 }, Gender.Female);
            Until(() => cart.activeSelf);

            // The all-R entry (80) takes the 50 bound first and 30 from R, beside the R entry's 2 x 10.
            Assert.Equal(new[] { "50", "50", "0" }, new[] { Text(cart, "Label_cost_R"), Text(cart, "Label_cost_RBinding"), Text(cart, "Label_cost_G") });

            ((CartItem)cart.transform.Find("list_item").GetComponent<UIListView>()[1].GetData()).buyMode = Balance.Credit;
            controller.RecalculateTotals();
            Assert.Equal("80", Text(cart, "Label_cost_R"));

            Click(cart, "Button_buy");
            Assert.Equal(new[] { "101 x1 slot 0 in 3", "102 x2 slot 2 in 1" }, Bought());
            Assert.False(cart.activeSelf);
        }

        [Fact]
        public void ACartThePlayerCannotPayOrWearIsNotBought()
        {
            GameObject cart = CartScreen();
            ShoppingCartController controller = UIControllerProvider.GetShoppingCartController();
            controller.AddItemsToCart(new[] { 5002, 9999 }, null, Gender.Female);
            Assert.Equal("no such item", Answer());
            Assert.False(cart.activeSelf);

            Money(20, 50, 0);
            controller.AddItemsToCart(new[] { 5001 }, null, Gender.Female);
            Until(() => cart.activeSelf);
            Click(cart, "Button_buy");
            Assert.Equal("Recharge 30? You hold 20.", Answer());

            Money(20, 0, 5);
            controller.AddItemsToCart(new[] { 5003 }, null, Gender.Male);
            Until(() => cart.activeSelf);
            Click(cart, "Button_buy");
            Assert.Equal("wrong gender", Answer());
            Frames(3);
            lock (received) Assert.Empty(received.OfType<ItemShopping>());
        }

        [Fact]
        public void QuickPurchaseBuysTheCountedItemsOnlyWhenEveryCurrencyCoversItsShare()
        {
            GameObject dlg = Dialog<UIFastBuyDlg>("dialog_fastbuy", "Label_cost_R", "Label_cost_RBinding", "Label_cost_G", "Label_own_R", "Label_own_RBinding",
                "Label_own_G", "Label_name", "Label_count", "Label_price", "Button_confirm", "Button_close");
            FastBuyController controller = UIControllerProvider.GetFastBuyController();
            controller.SetItems(new[] { 5002, 9999 }, null);
            Assert.Equal("no such item", Answer());
            Assert.False(dlg.activeSelf);

            controller.SetItems(new[] { 5002, 5003 }, new[] { 3 });
            Until(() => dlg.activeSelf);
            Assert.Equal(new[] { "3", "10", "30", "0", "5" },
                new[] { Text(dlg, "Label_count"), Text(dlg, "Label_price"), Text(dlg, "Label_cost_R"), Text(dlg, "Label_cost_RBinding"), Text(dlg, "Label_cost_G") });
            Click(dlg, "Button_confirm");
            Assert.Equal("not enough", Answer());
            Assert.True(dlg.activeSelf);

            Money(100, 50, 5);
            Click(dlg, "Button_confirm");
            Assert.Equal(new[] { "102 x3 slot 0 in 1", "103 x1 slot 0 in 0" }, Bought());
            Assert.False(dlg.activeSelf);
        }

        [Fact]
        public void AGiftOfTheCartIsMailedToTheNamedRoleAndTheServersAnswerIsShown()
        {
            GameObject cart = CartScreen();
            GameObject give = Dialog<UIGiveDlg>("dialog_give", "Input_friendName", "Input_content", "Button_friend", "Button_confirm", "Button_close");
            UIControllerProvider.GetShoppingCartController().AddItemsToCart(new[] { 5002, 5001 }, new[] { 2 }, Gender.Female);
            Until(() => cart.activeSelf);
            ((CartItem)cart.transform.Find("list_item").GetComponent<UIListView>()[0].GetData()).buyMode = Balance.Credit;

            Click(cart, "Button_give");
            Until(() => give.activeSelf);
            Assert.Equal("A gift from Mei", give.transform.Find("Input_content").GetComponent<UIInput>().text);
            give.transform.Find("Input_friendName").GetComponent<UIInput>().text = "Lan";
            Click(give, "Button_confirm");
            Assert.Equal("bound costs R", Answer());
            ItemShoppingSend gift = Sent<ItemShoppingSend>(1)[0];
            Assert.Equal(new[] { "102 x2 slot 2", "101 x1 slot 0" }, gift.details.Select(d => d.gshop_idx + " x" + d.count + " slot " + d.slot));
            Assert.Equal(new[] { "Lan", "A gift from Mei" }, new[] { gift.receiver_name.ToString(), gift.content.ToString() });
            Assert.Equal("sent", Answer());
            Assert.False(give.activeSelf);

            Click(cart, "Button_give");
            Until(() => give.activeSelf);
            give.transform.Find("Input_friendName").GetComponent<UIInput>().text = "Nobody";
            Click(give, "Button_confirm");
            Answer();
            Assert.Equal("The server is busy.", Answer());
            Assert.False(give.activeSelf);
        }
    }
}
