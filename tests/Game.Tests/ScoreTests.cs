using System.Linq;
using App;
using App.Avatars;
using Data;
using LANRAREL;
using LANRAREL.Common;
using Inventory;
using Metadata;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>After the dance: the server's scores in the list the zone and options choose, and the way back to
    /// the waiting room.</summary>
    public class ScoreTests : GameTest
    {
        private const string List = "UIScoreListRoot/dialog_scorelist";
        private const string Award = "UIScoreListStageAward/dialog_stageAward";

        [Fact]
        public void AfterARoomsRoundTheListRanksEachDancersScoreAndClosingItReturnsToTheWaitingRoom()
        {
            EnterHall("ann");
            CreateRoom();
            // Bob comes in and gets ready: he dances too.
            using (Peer bob = new Peer(server, 900, "Bob"))
            {
                // Bob joins the only room, Ann's; after his second operation the test waits for
                // his Ready flag to be 1 on the server.
                bob.Send(new RoomEnter { roomid = server.State.Rooms[0].Id, password = new Octets("") });
                bob.Send(new RoomOperate { oper = 2, argument3 = new Octets("") });
                Until(() => { lock (server.State) return server.State.Rooms[0].Members.Count == 2 && server.State.Rooms[0].Members[1].Ready == 1; });
                // Start is clicked only once the client's roster also holds both dancers.
                Until(() => RoleRoster.Instance().GetPlayers().Count() == 2);
                Click(StartButton);
                Until(() => AutoPlayRules.GetCurrent() != null);
                // Bob's connection received the DanceStart, so he is part of the round.
                Assert.NotNull(bob.Last<DanceStart>());
                // Ann touches the chart's first note (the top left zone at 201) a little early.
                Until(() => GameObject.Find("Star_a(Clone)") != null && GameClock.GetInstance().DeltaTime + 19.2f >= 180, 200);
                Touch(180, 100f, 560f);
                // Bob's Perfect (cue 10) and Cool (cue 4): 18; his music ends first, and the scores wait for Ann's.
                KeyStar hits = new KeyStar();
                hits.keygroup.Add(10);
                hits.keygroup.Add(4);
                bob.Send(hits);
                bob.Send(new MusicEnd());

                Until(() => Shown(List), 300);
                // The list ranks Bob first, so Ann's score is below his 18.
                Assert.Equal("1. Bob 18", Text(List + "/Label_player1"));
                // Ann's score is what her judgements weigh.
                int[] counts = GameData.GetLocal().GetJudgeCounts();
                // The first three judgement counts weigh 10, 8 and 5; Bob's one Perfect and one
                // Cool give his 18 by the same weights.
                Assert.Equal("2. Ann Lee " + (10 * counts[0] + 8 * counts[1] + 5 * counts[2]), Text(List + "/Label_player2"));
                // There are only two dancers, so the third line stays empty.
                Assert.Equal("", Text(List + "/Label_player3"));
                // Bob's last MusicEnd from the server carries both dancers' scores.
                Assert.Equal(2, bob.Last<MusicEnd>().scores.Count);
                Click(List + "/Button_close");
                // Closing waits for GameLoop.Current to be non-null again; the room still holds
                // both members.
                Until(() => GameLoop.Current() != null);
                Assert.False(Shown(List));
                Assert.False(Shown("UIdanceRoom/dialog_playroom"));
                Assert.True(Shown(StartButton));
                Assert.Equal(2, RoleRoster.Instance().GetPlayers().Count());
            }
        }
    
        [Fact]
        public void AMemberStillOnTheListDancesTheNextRoundAndIsBackInTheRoomAsItsNoticesToldMeanwhile()
        {
            const string Song = "UIWaitingRoomRoot/dialog_title/Label_songModel";
            EnterHall("fay");
            using (Peer bob = new Peer(server, 902, "Bob"))
            {
                bob.Send(new RoomCreate());
                Assert.NotNull(bob.Last<RoomCreate_Re>());
                // Bob's room is the only one, so Fay's random join places her in it as a guest.
                Click("UIWaitHallRoot/dialog_hall/Button_random");
                Until(() => Shown("UIWaitingRoomRoot/dialog_start/ctrlgroup_startGuest/Button_ready") && Data.UIControllerProvider.GetWaitingRoomController().isReady);
                // A member's title shows the room's song too: none chosen, its mode's first.
                Until(() => Text(Song) == "Music 1");
                Click("UIWaitingRoomRoot/dialog_start/ctrlgroup_startGuest/Button_ready");
                // Fay's ready click shows on the server as member 1 with Ready 1, and only then
                // does Bob's fourth operation start the round.
                Until(() => { lock (server.State) return server.State.Rooms[0].Members[1].Ready == 1; });
                bob.Send(new RoomOperate { oper = 4, argument3 = new Octets("") });
                Until(() => AutoPlayRules.GetCurrent() != null);
                bob.Send(new MusicEnd());
                Until(() => Shown(List), 300);

                // While Fay is on the list, Bob chooses the key lanes' song and starts again: she leaves the last
                // play room for the new round, and the list goes.
                bob.Send(new RoomOperate { oper = 6, argument1 = (int)GameMode.VOSNormal4Key, argument3 = new Octets("") });
                bob.Send(new RoomOperate { oper = 5, argument1 = 2, argument3 = new Octets("") });
                bob.Send(new RoomOperate { oper = 4, argument3 = new Octets("") });
                // JudgeSystem as the current rules marks the key-lane mode Bob chose, and by then
                // the earlier list is gone.
                Until(() => AutoPlayRules.GetCurrent() is JudgeSystem);
                Assert.False(Shown(List));
                bob.Send(new MusicEnd());
                Until(() => Shown(List), 300);
                // Closing the last list returns Fay to the room, where the title shows the chosen
                // song and the VOS mode and no PlayRoom object remains.
                Click(List + "/Button_close");
                Until(() => GameLoop.Current() != null);
                Until(() => Text(Song) == "Music 2");
                Assert.Equal("VOS", Text("UIWaitingRoomRoot/dialog_title/Label_playingModel"));
                Assert.Null(GameObject.Find("PlayRoom"));
            }
        }

        [Fact]
        public void AStageChosenInTheHallMakesItsRoomItsListShowsTheSubChaptersGradeAndAFirstClearItsAward()
        {
            const string Chapters = "UIChapterRoot/dialog_chapter/";
            const string Career = "UIScoreListCareerSingle/dialog_levelScoreSingle";
            EnterHall("cara");
            // Stages are chosen from the hall's navigation bar; the first stage's label shows
            // 4701, the sub-chapter the later checks use.
            Click("UINavigationPageRoot/dialog_navigationPage/subdialog_navigationButtons/ctrlgroup_level/Button_level");
            Until(() => Shown(Chapters + "Button_stage1"));
            Assert.Equal("4701", Text(Chapters + "Label_stage1"));
            Click(Chapters + "Button_stage1");
            // Choosing the stage makes a room with the chapter dialog closed and the South zone,
            // which shows the single career list.
            Until(() => Shown(StartButton) && Data.UIControllerProvider.GetWaitingRoomController().isReady);
            Assert.False(Shown(Chapters + "Button_stage1"));
            Assert.Equal(Zone.South, GameSession.Instance().GetZone());
            Click(StartButton);
            // Untouched, the stage's score is 0: the sub-chapter's first grade.
            Until(() => Shown(Career), 300);
            Until(() => Text(Career + "/Label_grade") == "1");
            // The grade cleared the sub-chapter first: its award follows the list, and the room waits for it.
            Click(Career + "/Button_close");
            Until(() => Shown(Award));
            // Twenty frames with GameLoop.Current still null show that the room does not resume
            // while the award is up.
            Frames(20);
            Assert.Null(GameLoop.Current());
            Click(Award + "/Button_close");
            Until(() => GameLoop.Current() != null && Shown(StartButton));
            // Sub-chapter 4701 is now recorded as cleared in the progress store.
            Assert.True(CareerProgress.GetInstance().IsCleared(4701, false));
            // The stage again in the same run: it ends in its list, and a second clear has no award.
            Click(StartButton);
            Until(() => Shown(Career), 300);
            Click(Career + "/Button_close");
            Until(() => GameLoop.Current() != null && Shown(StartButton));
            Assert.False(Shown(Award));
        }

        [Fact]
        public void AStageChosenWithOthersInTheRoomIsDancedByTheRoomAndItsListLeadsToTheAward()
        {
            const string Career = "UIScoreListCareerMulti/dialog_levelScoreMulti";
            EnterHall("dora");
            CreateRoom();
            using (Peer bob = new Peer(server, 901, "Bob"))
            {
                bob.Send(new RoomEnter { roomid = server.State.Rooms[0].Id, password = new Octets("") });
                bob.Send(new RoomOperate { oper = 2, argument3 = new Octets("") });
                // With Bob joined and ready, the host switches the title to level choice and picks
                // the first stage, which starts the round for both dancers.
                Until(() => RoleRoster.Instance().GetPlayers().Count == 2 && RoleRoster.Instance().GetPlayers()[1].Ready == 1);
                Click("UIWaitingRoomRoot/dialog_title/Button_switch");
                Until(() => Shown("UIWaitingRoomRoot/dialog_title/Button_chooseLevel"));
                Click("UIWaitingRoomRoot/dialog_title/Button_chooseLevel");
                Until(() => Shown("UIChapterRoot/dialog_chapter/Button_stage1"));
                Click("UIChapterRoot/dialog_chapter/Button_stage1");
                // Bob received a DanceStart listing both players right after the stage click.
                Assert.Equal(2, bob.Last<DanceStart>().players.Count);
                Until(() => AutoPlayRules.GetCurrent() != null);
                // With others in the room the zone is West, whose list is the multi career one.
                Assert.Equal(Zone.West, GameSession.Instance().GetZone());
                KeyStar hit = new KeyStar();
                hit.keygroup.Add(10);
                bob.Send(hit);
                bob.Send(new MusicEnd());
                Until(() => Shown(Career), 300);
                // Bob's single Perfect gives 10 and ranks him first.
                Assert.Equal("1. Bob 10", Text(Career + "/Label_player1"));
                Click(Career + "/Button_close");
                Until(() => Shown(Award));
                Click(Award + "/Button_close");
                Until(() => GameLoop.Current() != null && Shown("UIWaitingRoomRoot/dialog_title/Button_switch"));
                // After the award the switch is shown again, and pressing it brings back the start
                // button.
                Click("UIWaitingRoomRoot/dialog_title/Button_switch");
                Until(() => Shown(StartButton));
            }
        }

        [Fact]
        public void AChaptersFirstClearMakesItsAwardPendingAndItsStarsAreTheBestGrade()
        {
            StartGame();
            CareerProgress career = CareerProgress.GetInstance();
            // Before any play, the stars are -1.
            Assert.Equal(-1, career.GetStars(4701, false, false));
            // A play of grade 0 neither clears the sub-chapter nor leaves an award pending.
            career.Played(4701, 0);
            Assert.False(career.IsCleared(4701, false));
            Assert.False(career.GetLastPlayed().IsAwardPending());
            // The first play of grade 2 clears it and marks its award pending; the later play of
            // grade 1 does not, because that clear is not the first.
            career.Played(4701, 2);
            Assert.True(career.IsCleared(4701, false));
            Assert.True(career.GetLastPlayed().IsAwardPending());
            career.Played(4701, 1);
            Assert.False(career.GetLastPlayed().IsAwardPending());
            // With the first flag true the result is 2, the best of the grades 0, 2 and 1 played;
            // with it false the same record gives 3.
            Assert.Equal(2, career.GetStars(4701, true, false));
            Assert.Equal(3, career.GetStars(4701, false, false));
        }

        [Fact]
        public void TheListShownFollowsTheZoneThenTheLoversOption()
        {
            StartGame();
            // Each SetRoom followed by SetVisible picks the list by zone: West shows the multi
            // career list, South the single one and North the plain score list.
            GameSession.Instance().SetRoom(0, GameMode.StarNormal, Zone.West);
            UIControllerProvider.GetScoreListController().SetVisible(true);
            Until(() => Shown("UIScoreListCareerMulti/dialog_levelScoreMulti"));
            GameSession.Instance().SetRoom(0, GameMode.StarNormal, Zone.South);
            UIControllerProvider.GetScoreListController().SetVisible(true);
            Until(() => Shown("UIScoreListCareerSingle/dialog_levelScoreSingle"));
            // While the South list shows, the plain list is not shown alongside it.
            Assert.False(Shown(List));
            GameSession.Instance().SetRoom(0, GameMode.StarNormal, Zone.North);
            UIControllerProvider.GetScoreListController().SetVisible(true);
            Until(() => Shown(List));
        }

        [Fact]
        public void AChaptersGradeIsTheHighestWhoseConditionsAllHoldAndANewGraderStartsAfresh()
        {
            StartGame();
            // The shipped sub-chapter 4701: grade 1 always, 2 for a highest score of 10, 3 for a lowest score of
            // 10 and no miss at all.
            ChapterGrader grader = ChapterGrader.CreateForChapter(4701);
            Assert.Equal(1, grader.Grade);
            // Records set after the grader exists still change Grade, so the grade is worked out
            // on each read. With scores 12 and 8 the highest reaches 10, giving grade 2, but the
            // lowest does not, so it is not 3.
            ChapterGrader.SetRecord(12, 1, ChapterGradeCondition.DataType.Score);
            ChapterGrader.SetRecord(8, 2, ChapterGradeCondition.DataType.Score);
            Assert.Equal(2, grader.Grade);
            // Raising 8 to 10 meets the lowest-score condition, but one miss still holds the grade
            // at 2.
            ChapterGrader.SetRecord(10, 2, ChapterGradeCondition.DataType.Score);
            ChapterGrader.AddRecord(1, 1, ChapterGradeCondition.DataType.MissNum);
            Assert.Equal(2, grader.Grade);
            // Zero misses with a lowest score of 10 meet every condition for grade 3.
            ChapterGrader.SetRecord(0, 1, ChapterGradeCondition.DataType.MissNum);
            Assert.Equal(3, grader.Grade);

            // A new grader for the same chapter starts at 1 although the records above gave 3, and
            // chapter 4799 grades 0.
            ChapterGrader next = ChapterGrader.CreateForChapter(4701);
            Assert.Equal(1, next.Grade);
            Assert.Equal(0, ChapterGrader.CreateForChapter(4799).Grade);
        }
    }
}
