using App;
using App.Transforms;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>After the dance: the server's scores in the list the zone and options choose, and the way back to
    /// the waiting room.</summary>
    public class ScoreTests : GameTest
    {
        private const string StartButton = "UIWaitingRoomRoot/dialog_start/ctrlgroup_startHost/Button_start";
        private const string List = "UIScoreListRoot/dialog_scorelist";

        [Fact]
        public void AfterARoomsRoundTheListShowsTheScoresAndClosingItReturnsToTheWaitingRoom()
        {
            EnterHall("ann");
            Click("UIWaitHallRoot/dialog_hall/Button_create");
            // The room's screen is shown before its level is done loading; the start waits for it.
            Until(() => Shown(StartButton) && Data.UIControllerProvider.GetWaitingRoomController().isReady);
            Click(StartButton);
            Until(() => AutoPlayRules.p() != null);
            // The chart's first note (the top left zone at 201), hit a little early: a Perfect, worth 10.
            Until(() => GameObject.Find("Star_a(Clone)") != null && GameClock.GetInstance().DeltaTime + 19.2f >= 180, 200);
            Input.touches = new[] { new Touch(0, new Vector2(100f, 560f), TouchPhase.Began) };
            Engine.Step(0.1f);
            Input.touches = null;

            Until(() => Shown(List), 300);
            Assert.Equal("1. Ann Lee 10", Text(List + "/Label_player1"));
            Assert.Equal("", Text(List + "/Label_player2"));
            Click(List + "/Button_close");
            Until(() => GameLoop.t() != null);
            Assert.False(Shown(List));
            Assert.False(Shown("UIdanceRoom/dialog_playroom"));
            Assert.True(Shown(StartButton));
        }
    }
}
