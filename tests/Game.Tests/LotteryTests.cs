/*
 * Exercises the slot-machine lottery and two other hall features from a full start: the lottery
 * opened from a ticket in the bag, a native message with no handler, and the activities' award
 * claims. Each test first gives the test server its state, such as start items or a role, then
 * enters the hall and drives the dialogs. What the client shows is then checked against the
 * server's own state. Reels reads the three reel sprites, so the faces of a roll can be compared
 * with the slot the server reported.
 */
using System.Linq;
using App;
using Data;
using GameServer;
using Inventory;
using LANRAREL;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The slot-machine lottery from the bag, native text messages and the activities, from the start.</summary>
    public class LotteryTests : GameTest
    {
        const string Machine = "UITigerLotteryDlg/dialog_lottery";

        string[] Reels()
        {
            // Reels 0 to 2 in order; each sprite name is the face that reel shows.
            return Enumerable.Range(0, 3).Select(i => Find(Machine + "/Sprite_reel" + i).GetComponent<UISprite>().spriteName).ToArray();
        }

        [Fact]
        public void ATicketFromTheBagOpensTheMachineWhoseRollsShowTheDrawnSlotsAndPutThePrizesInTheBag()
        {
            StartServer(29000);
            // Three tickets of item 1201 start in the bag, so the count label reads 3 and drops by
            // one per roll.
            server.State.StartItems.Add(new Item { Id = 1201, Count = 3 });
            EnterHall("lucky");
            UIControllerProvider.GetItemBagController().SetVisible(true);
            Until(() => Shown("UIDlgItemBag/dialog_itembag/List_item/item_itemInfo(Clone)/slot0"));
            Click("UIDlgItemBag/dialog_itembag/List_item/item_itemInfo(Clone)/slot0");
            Until(() => Shown("UIDlgItemBag/dialog_itembag/Button_use"));
            Click("UIDlgItemBag/dialog_itembag/Button_use");
            Until(() => Shown(Machine));
            Assert.Equal("3", Text(Machine + "/Label_number"));
            Assert.StartsWith("Three crowns", Text(Machine + "/Label_award"));

            int slot = 0;
            // The handler records the slot from the server's open notify, so the roll's outcome
            // can be checked against what the reels show.
            MessageDispatcher.AddCommandHandler("LotteryTests", ItemLotteryOpenNotify.COMMAND_TYPE, MessageDispatcher.SmallLimit,
                c => { slot = ((ItemLotteryOpenNotify)c).slot; return false; });
            Click(Machine + "/Button_start");
            // Both the count drop and the notify are waited for, since either may arrive first.
            Until(() => Text(Machine + "/Label_number") == "2" && slot != 0);
            string[] reels = Reels();
            // Slots 1 and 3 pair the crowns, 2 and 4 another face; 1 and 2 on all three reels.
            string paired = reels.GroupBy(r => r).OrderByDescending(g => g.Count()).First().Key;
            // So slots 1 and 2 leave one distinct face on the reels, 3 and 4 two, and any higher
            // slot three.
            Assert.Equal(slot <= 2 ? 1 : slot <= 4 ? 2 : 3, reels.Distinct().Count());
            Assert.True(slot > 4 || (paired == "face_crown") == (slot % 2 == 1));
            int[] prizes = Server.LotteryPrizes;
            // A slot up to 4 puts one of prizes[slot - 1] in the bag, so slot 3 gives prizes[2]; a
            // higher slot wins nothing, which is checked as zero of prizes[0].
            Assert.Equal(slot <= 4 ? 1 : 0, InventoryManager.CountValidByID(slot <= 4 ? prizes[slot - 1] : prizes[0]));

            // Played on by itself with every ticket, the two left roll at once.
            Click(Machine + "/Checkbox_autoplay");
            Click(Machine + "/Checkbox_useall");
            Click(Machine + "/Button_start");
            Until(() => Text(Machine + "/Label_number") == "0");
            // The client's count of every prize item has to match the server's count for its only
            // role, so this waits until all the autoplay prizes have arrived.
            Until(() => prizes.Sum(id => InventoryManager.CountValidByID(id)) == server.State.Roles.Values.Single().Items.Values.Where(i => prizes.Contains(i.Id)).Sum(i => i.Count));

            // With none left, the buy prompt.
            Click(Machine + "/Button_start");
            Until(() => Shown("UIMessageBoxRoot/dialog_messagebox"));
            // A start press with the count at 0 asks to buy more tickets instead of rolling.
            Assert.Equal("You have no ticket left.\nBuy these items?", Text("UIMessageBoxRoot/dialog_messagebox/Label_content"));
            // Its buy-one sells a ticket in the quick buy, for game coins.
            Click("UIMessageBoxRoot/dialog_messagebox/Button_confirm");
            Until(() => Shown("UIFastBuyDlg/dialog_fastbuy"));
            Assert.Equal("Slot ticket", Text("UIFastBuyDlg/dialog_fastbuy/Label_name"));
            Click("UIFastBuyDlg/dialog_fastbuy/Button_confirm");
            Until(() => MessageShown("Bought. The items are in your bag.") && Text(Machine + "/Label_number") == "1");
            // A new role starts with 1000 game coins, as the activities test notes, so 900 left
            // means the ticket cost 100.
            Assert.Equal(900, App.Avatars.LocalPlayer.GetInstance().GetMoneyGameCoin());
        }

        [Fact]
        public void ANativeMessageOfAnIdWithNoHandlerReachesNobodyAndDoesNoHarm()
        {
            StartServer(29000);
            StartGame();
            // An id that no handler takes is sent to the Game object before login; the later login
            // still reaching role selection shows that nothing was broken by it.
            GameObject.Find("Game").SendMessage("SystemMessageHandler", "102:back");
            LogIn("nobody", "pw");
            Until(() => Shown("UIRoleCreateRoomRoot/dialog_select"));
        }

        [Fact]
        public void TheActivitiesListWhatTheServerSendsAndAClaimedAwardGivesItsCoinsOnce()
        {
            const string List = "UIActivityMainDlg/dialog_activity/Label_list";
            EnterHall("active");
            Role role = server.State.Roles.Values.Single();
            UIControllerProvider.GetActivityMainController().Toggle();
            Until(() => Shown("UIActivityMainDlg/dialog_activity") && Text(List).Contains("claimable"));
            // Each activity takes one line: its name, its state and its award with that award's
            // state.
            Assert.Equal("Web visit gift: claimable, 100 coins x100 claimable\nLevel gifts: not yet\n", Text(List));
            // Clicked twice before the answer, the second claim is refused as such.
            Click("UIActivityMainDlg/dialog_activity/Button_claim");
            Click("UIActivityMainDlg/dialog_activity/Button_claim");
            Until(() => MessageShown("Web visit gift: you got 100 coins."));
            Click("UIMessageBoxRoot/dialog_messagebox/Button_confirm");
            // The refusal of the second claim only shows once the first message box is confirmed.
            Until(() => MessageShown("You have already claimed this gift."));
            // After the claim, both the activity and its award read claimed, while the level gifts
            // are unchanged.
            Assert.Equal("Web visit gift: claimed, 100 coins x100 claimed\nLevel gifts: not yet\n", Text(List));
            Click("UIActivityMainDlg/dialog_activity/Button_claim");
            Click("UIActivityMainDlg/dialog_activity/Button_close");
            Assert.False(UIControllerProvider.GetActivityMainController().IsShown());

            // A level reached makes its award claimable; claimed, it is not offered again.
            server.LevelUp(role);
            // The level-up from the server has to reach the local player, from 1 to 2, before the
            // activities are reopened.
            Until(() => App.Avatars.LocalPlayer.GetInstance().GetLevel() == 2);
            UIControllerProvider.GetActivityMainController().Toggle();
            Until(() => Shown("UIActivityMainDlg/dialog_activity") && Text(List).Contains("Level gifts: claimable"));
            Click("UIActivityMainDlg/dialog_activity/Button_claim");
            // A new role's 1000 game coins and the two awards' 100 each.
            Until(() => { lock (server.State) return role.GetMoney((int)Metadata.MoneyType.GameCoin) == 1200; });
            Frames(10);
            // A further claim after ten frames leaves the money at 1200 and LevelAwards at 1, so
            // the level award is not paid twice.
            Click("UIActivityMainDlg/dialog_activity/Button_claim");
            Frames(10);
            Assert.Equal(1200, role.GetMoney((int)Metadata.MoneyType.GameCoin));
            Assert.Equal(1L, role.LevelAwards);
        }
    }
}
