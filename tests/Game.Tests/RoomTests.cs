using System.Linq;
using App;
using App.Avatars;
using Chat;
using Data;
using LANRAREL;
using Metadata;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The rules of the rooms part's controllers, inside a started game: the lottery's reels and the
    /// score list's wait, driven through their controllers and the messages they answer.</summary>
    public class RoomTests : SceneTest
    {
        public RoomTests()
        {
            StartLoadedGame(Metadata.WorldType.RoleCreateRoom);
        }

        /// <summary>A screen as an interface level would build it: a registered root and below it the dialog
        /// with its named controls, each with the widget its name's prefix tells.</summary>
        static T Dialog<T>(params string[] items) where T : MBDlgBase
        {
            GameObject root = new GameObject(typeof(T).Name);
            UIRootObjectMananger.Add(root.name, root);
            GameObject dialog = Child(root, "dialog");
            foreach (string item in items)
            {
                GameObject go = Child(dialog, item);
                if (item.StartsWith("Sprite_")) go.AddComponent<UISprite>();
                else if (item.StartsWith("Label_")) go.AddComponent<UILabel>();
                else if (item.StartsWith("Checkbox_")) go.AddComponent<UICheckbox>();
                else go.AddComponent<UIButton>();
            }
            dialog.SetActive(false);
            T dlg = dialog.AddComponent<T>();
            dlg.Init();
            return dlg;
        }

        static string Text(MBDlgBase dlg, string item)
        {
            return dlg.GetDlgItem<UILabel>(item).text;
        }

        [Fact]
        public void TheDrawnSlotSetsTheFacesTheReelsStopOn()
        {
            UITigerLotteryDlg dlg = Dialog<UITigerLotteryDlg>("Sprite_reel0", "Sprite_reel1", "Sprite_reel2", "Label_number",
                "Label_award", "Checkbox_autoplay", "Checkbox_useall", "Button_start", "Button_close");
            Inventory.InventoryManager.Initialize(40);
            TigerLotteryController lottery = UIControllerProvider.GetLotteryTigerController();
            string[] icons = { "cherry", "bell", "plum", "star", "seven", "bar", "lemon" };
            LotteryTemplate template = new LotteryTemplate { id = 9001, name = "Slot ticket", element_icons = icons };
            lottery.Setup(template);
            Until(() => dlg.IsShow());
            System.Func<string[]> reels = () => Enumerable.Range(0, 3).Select(i => dlg.GetDlgItem<UISprite>("Sprite_reel" + i).spriteName).ToArray();

            for (int round = 0; round < 20; round++)
            {
                MessageDispatcher.SendCommand(new ItemLotteryOpenNotify { id = 9001, slot = 1 });
                Assert.Equal(new[] { "cherry", "cherry", "cherry" }, reels());
                Assert.Equal(1, ((LotteryItemBase)lottery).GetLotteryNumber());

                MessageDispatcher.SendCommand(new ItemLotteryOpenNotify { id = 9001, slot = 2 });
                Assert.Single(reels().Distinct());
                Assert.Contains(reels()[0], new[] { "bell", "plum", "star", "seven" });

                MessageDispatcher.SendCommand(new ItemLotteryOpenNotify { id = 9001, slot = 3 });
                Assert.Equal(2, reels().Count(r => r == "cherry"));
                Assert.Equal(2, reels().Distinct().Count());

                MessageDispatcher.SendCommand(new ItemLotteryOpenNotify { id = 9001, slot = 4 });
                Assert.Equal(2, reels().Distinct().Count());
                Assert.Contains(reels().GroupBy(r => r).First(g => g.Count() == 2).Key, new[] { "bell", "plum", "star", "seven" });

                MessageDispatcher.SendCommand(new ItemLotteryOpenNotify { id = 9001, slot = 0 });
                Assert.Equal(3, reels().Distinct().Count());

                MessageDispatcher.SendCommand(new ItemLotteryOpenNotify { id = 9001, slot = 9 });
                Assert.Equal(3, reels().Distinct().Count());
                Assert.Equal(9, ((LotteryItemBase)lottery).GetLotteryNumber());
            }

            // A draw for another lottery leaves these reels and this number alone.
            string[] shown = reels();
            MessageDispatcher.SendCommand(new ItemLotteryOpenNotify { id = 9002, slot = 1 });
            Assert.Equal(shown, reels());
            Assert.Equal(9, ((LotteryItemBase)lottery).GetLotteryNumber());

            // Played on by itself, every ticket is used at once and the reels stop on the best slot of
            // all the draws, once the last has come.
            for (int pos = 20; pos < 23; pos++)
                Inventory.InventoryManager.PlaceItem(pos, new IvtrItem(template, 0, 0, null));
            dlg.GetDlgItem("Checkbox_autoplay").SendMessage("OnClick");
            Assert.True(dlg.GetDlgItem<UICheckbox>("Checkbox_autoplay").isChecked);
            dlg.GetDlgItem("Button_start").SendMessage("OnClick");
            MessageDispatcher.SendCommand(new ItemLotteryOpenNotify { id = 9001, slot = 8 });
            MessageDispatcher.SendCommand(new ItemLotteryOpenNotify { id = 9001, slot = 2 });
            MessageDispatcher.SendCommand(new ItemLotteryOpenNotify { id = 9001, slot = 6 });
            Assert.Single(reels().Distinct());
            Assert.Equal(2, ((LotteryItemBase)lottery).GetLotteryNumber());
            Assert.Equal("3", Text(dlg, "Label_number"));

            // A use the server refuses ends the roll with no prize.
            dlg.GetDlgItem("Checkbox_autoplay").SendMessage("OnClick");
            dlg.GetDlgItem("Button_start").SendMessage("OnClick");
            MessageDispatcher.SendCommand(new ItemUse_Re { retcode = 1, pos = 20 });
            Assert.Equal(3, reels().Distinct().Count());
        }

        [Fact]
        public void TheScoreListWaitsItsBaseAndATurnForEachDancer()
        {
            GameSession.Instance().Reset();
            GameSession.Instance().GetRoles().AddRange(new long[] { 11, 12, 13 });
            ScoreListManager scores = UIControllerProvider.GetScoreListController();
            // The shipped DialogWaitConfig: five seconds, and two more for each dancer.
            Assert.Equal(11, scores.GetWaitTime());
            GameSession.Instance().Reset();
            Assert.Equal(5, scores.GetWaitTime());
        }
    }
}
