/*
 * Tests UIListView without a server. Cards are the data entries, and CardRow is the row prefab
 * bound to them. Rows show their card's text and a "*" while selected, and count clicks. Each test
 * builds the same list, rows 100 apart with a 240 high view, then advances frames and checks row
 * placement, refresh, selection, scrolling and the load and unload callbacks set through
 * SetRangeArriveHandle.
 */
using App;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ListViewTests : SceneTest
    {
        class Card : RefreshableGroup
        {
            public string Text;
        }

        class CardRow : UIListItemBase
        {
            public string shown;
            public int clicks;

            protected override void OnUpdateItem(RefreshableGroup group)
            {
                // Called when the entry is bound or refreshed, so "shown" reflects the card's text
                // and its selection at that moment.
                shown = ((Card)group).Text + (Proxy.IsSelected() ? "*" : "");
            }

            /// <summary>
            /// ClickRow on the entry reaches this method, as the last test counts.
            /// </summary>
            void OnClick()
            {
                clicks++;
            }
        }

        /// <summary>Loads within one view height of the view and unloads beyond two, as the shop's rows do.</summary>
        class Tracked : IRefreshable
        {
            public int loads, unloads;

            public Tracked()
            {
                // Both handlers always return true, so each load or unload succeeds on its first
                // call and only the counters change.
                SetRangeArriveHandle(1f, 2f, 1f, 1f, e => ++loads > 0, e => ++unloads > 0);
            }
        }

        /// <summary>Rows 100 apart, 240 of them visible: rows 0-2 show, row 3 is 0.25 view heights below.</summary>
        static UIListView MakeList()
        {
            GameObject go = new GameObject("list");
            // The template child is inactive, so only rows cloned from it appear as list rows.
            Child(go, "item").SetActive(false);
            UIListView list = go.AddComponent<UIListView>();
            list.cellHeight = 100f;
            list.viewHeight = 240f;
            list.SetPrefabType<CardRow>("item");
            list.DefaultItemType = "item";
            return list;
        }

        static Card[] AddCards(UIListView list, int count)
        {
            Card[] cards = new Card[count];
            for (int i = 0; i < count; i++)
            {
                cards[i] = new Card { Text = "card" + i };
                list.AddItem(cards[i]);
            }
            return cards;
        }

        static CardRow Row(UIListView list, int index)
        {
            return (CardRow)list[index].GetListItem();
        }

        static void Scroll(UIListView list, float y)
        {
            list.transform.localPosition = new Vector3(0f, y, 0f);
        }

        [Fact]
        public void ListBindsRowsRefreshesSelectsAndLoadsTheEntriesInRange()
        {
            UIListView list = MakeList();
            Card[] cards = new Card[8];
            for (int i = 0; i < cards.Length; i++)
            {
                cards[i] = new Card { Text = "card" + i };
                list.AddItem<Tracked>(cards[i]);
            }
            Assert.False(list.IsUpdated);
            Frames(1);
            Assert.True(list.IsUpdated);
            Assert.Same(list.transform, Row(list, 3).transform.parent);
            // Rows go downward by cellHeight, so row 3 sits at -3 x 100.
            Assert.Equal(-300f, Row(list, 3).transform.localPosition.y);
            Assert.Equal("card3", Row(list, 3).shown);

            cards[3].Text = "changed";
            cards[3].RefreshAll();
            Assert.Equal("changed", Row(list, 3).shown);

            Frames(11);
            // Reads the load or unload counter of each card's Tracked entry, in card order.
            System.Func<System.Func<Tracked, int>, int[]> counts = count => System.Array.ConvertAll(cards, c => count((Tracked)c.GetItems()[0]));
            // Gaps are measured from the view's bottom edge at 240. Row 4 starts 160 below it,
            // 0.67 view heights, and loads. Row 5 starts 260 below, 1.08 view heights, and stays
            // unloaded.
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 0, 0, 0 }, counts(t => t.loads));

            list.CurrentSelectedItem = list[6];
            Frames(15);
            // Selecting row 6 scrolls until its top meets the view's top, at 6 x 100.
            Assert.Equal(600f, list.transform.localPosition.y);
            Assert.Equal("card6*", Row(list, 6).shown);
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 1 }, counts(t => t.loads));
            // At scroll 600, row 0's bottom edge is 500 above the view, 2.08 view heights, beyond
            // the leave range of 2. Row 1's bottom edge is 400 above, 1.67, so it stays loaded.
            Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0, 0 }, counts(t => t.unloads));
        }

        [Fact]
        public void EntryLoadsOnlyAfterStayingInRangeForItsDelay()
        {
            UIListView list = MakeList();
            AddCards(list, 1);
            int loads = 0;
            list[0].SetRangeArriveHandle(0f, 1f, 0.5f, 0f, e => ++loads > 0, e => true);
            // With a delay of 0.5, four frames in range are not yet enough, and six are.
            Frames(4);
            Assert.Equal(0, loads);
            Frames(2);
            Assert.Equal(1, loads);
        }

        [Fact]
        public void LoadedEntryStaysLoadedUntilBeyondItsLeaveRange()
        {
            UIListView list = MakeList();
            AddCards(list, 1);
            int unloads = 0;
            list[0].SetRangeArriveHandle(0f, 1f, 0f, 0f, e => true, e => ++unloads > 0);
            Frames(1);
            // At 220, row 0's bottom edge is 120 above the view, half a view height, still inside
            // the leave range of 1.
            Scroll(list, 220f);
            Frames(2);
            Assert.Equal(0, unloads);
            // At 400 the gap is 300, 1.25 view heights, so the entry unloads.
            Scroll(list, 400f);
            Frames(1);
            Assert.Equal(1, unloads);
        }

        [Fact]
        public void EntryIsNotLoadedWhileItsReadyCheckSaysNo()
        {
            UIListView list = MakeList();
            AddCards(list, 1);
            bool ready = false;
            int loads = 0;
            // The third handler gates loading: while it returns false, the load handler is never
            // called.
            list[0].SetRangeArriveHandle(0f, 1f, 0f, 0f, e => ++loads > 0, e => true, e => ready);
            Frames(3);
            Assert.Equal(0, loads);
            ready = true;
            Frames(3);
            Assert.Equal(1, loads);
        }

        [Fact]
        public void HandlerThatReturnsFalseIsCalledAgainNextFrame()
        {
            UIListView list = MakeList();
            AddCards(list, 1);
            int loads = 0;
            // The load handler returns false on its first call and true on its second. After it
            // succeeds, it is not called again.
            list[0].SetRangeArriveHandle(0f, 1f, 0f, 0f, e => ++loads > 1, e => true);
            Frames(3);
            Assert.Equal(2, loads);
        }

        [Fact]
        public void ForcedUnloadUnloadsOnlyTheLoadedEntries()
        {
            UIListView list = MakeList();
            AddCards(list, 2);
            int unloads = 0;
            list[0].SetRangeArriveHandle(0f, 1f, 0f, 0f, e => true, e => ++unloads > 0);
            // This entry's load never succeeds, so it is never loaded and the forced unload skips
            // it.
            list[1].SetRangeArriveHandle(0f, 1f, 0f, 0f, e => false, e => ++unloads > 0);
            Frames(1);
            list.ForeUnloadAllItem();
            Assert.Equal(1, unloads);
        }

        [Fact]
        public void RemovedEntryLosesItsRowAndItsDataNoLongerReachesIt()
        {
            UIListView list = MakeList();
            Card[] cards = AddCards(list, 2);
            Frames(1);
            CardRow row = Row(list, 0);
            list.RemoveAtOnce(0);
            Frames(1);
            // The removed row's object is destroyed, which Unity's == null detects.
            Assert.True(row == null);
            Assert.Empty(cards[0].GetItems());
            // The remaining entry is renumbered to 0 and moved into the top position.
            Assert.Equal(0, list[0].GetId());
            Assert.Equal(0f, Row(list, 0).transform.localPosition.y);
        }

        [Fact]
        public void InsertedEntryTakesItsPositionAndTheOthersMoveDown()
        {
            UIListView list = MakeList();
            Card[] cards = AddCards(list, 1);
            Frames(1);
            list.InsertItem<IRefreshable>(new Card { Text = "first" }, 0);
            Frames(1);
            Assert.Equal("first", Row(list, 0).shown);
            // The former first entry's id becomes 1, and its row moves one cell down.
            Assert.Equal(1, cards[0].GetItems()[0].GetId());
            Assert.Equal(-100f, Row(list, 1).transform.localPosition.y);
        }

        [Fact]
        public void SelectingAnEntryDeselectsThePreviousOne()
        {
            UIListView list = MakeList();
            AddCards(list, 2);
            Frames(1);
            list.CurrentSelectedItem = list[0];
            list.CurrentSelectedItem = list[1];
            Assert.Equal("card0", Row(list, 0).shown);
            Assert.Equal("card1*", Row(list, 1).shown);
        }

        [Fact]
        public void DelayedSelectionWaitsItsFrames()
        {
            UIListView list = MakeList();
            AddCards(list, 3);
            list.SetSelectItemDelay(3, list[2]);
            Frames(2);
            Assert.False(list[2].IsSelected());
            Frames(1);
            Assert.True(list[2].IsSelected());
        }

        [Fact]
        public void EndingTheSpringStopsTheScrollOrFinishesIt()
        {
            UIListView list = MakeList();
            AddCards(list, 8);
            list.CurrentSelectedItem = list[6];
            Frames(1);
            // False stops the scroll where it is, partway between 0 and 600. True jumps straight
            // to the target, row 2's 200.
            list.EndSpring(false);
            float stopped = list.transform.localPosition.y;
            Frames(2);
            Assert.True(stopped > 0f && stopped < 600f);
            Assert.Equal(stopped, list.transform.localPosition.y);
            list.CurrentSelectedItem = list[2];
            list.EndSpring(true);
            Assert.Equal(200f, list.transform.localPosition.y);
        }

        [Fact]
        public void EntryClicksItsRowOnceTheRowIsMade()
        {
            UIListView list = MakeList();
            AddCards(list, 1);
            // ClickRow returns false until the first frame has made the entry's row.
            Assert.False(list[0].ClickRow());
            Frames(1);
            Assert.True(list[0].ClickRow());
            Assert.Equal(1, Row(list, 0).clicks);
        }
    }
}
