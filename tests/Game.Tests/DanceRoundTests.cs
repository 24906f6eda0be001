using System.Collections.Generic;
using App;
using GameServer;
using LANRAREL;
using LANRAREL.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The dance round from the room's start, as the player plays it: the shipped charts, the touches
    /// and keys at the notes' times, the hits sent and the round's end.</summary>
    public class DanceRoundTests : GameTest
    {
        private readonly List<Protocol> sent = new List<Protocol>();

        /// <summary>Enters the hall, creates a room, has the owner choose the mode and music given, waits in it
        /// and starts its dance.</summary>
        private void StartDance(string user, Metadata.GameMode mode = Metadata.GameMode.StarNormal, int music = 0)
        {
            StartServer(29000);
            server.RequestReceived += p => { lock (sent) sent.Add(p); };
            EnterHall(user);
            CreateRoom();
            if (music != 0)
            {
                const string Chooser = "UICreateDanceSceneRoot/dialog_createDanceScene/";
                Click("UIWaitingRoomRoot/dialog_title/Button_chooseMuisc");
                Until(() => Shown(Chooser + "Button_close"));
                Click(Chooser + "Button_mode" + mode);
                Click(Chooser + "Button_music" + music);
                Click(Chooser + "Button_close");
                // The room's notice tells the mode chosen.
                Until(() => Text("UIWaitingRoomRoot/dialog_title/Label_playingModel") == ModeVisualCatalog.GetInstance().GetName(mode));
                Assert.False(Shown(Chooser + "Button_close"));
            }
            AutoPlayRules before = AutoPlayRules.GetCurrent();
            Click(StartButton);
            Until(() => AutoPlayRules.GetCurrent() != null && AutoPlayRules.GetCurrent() != before);
        }

        /// <summary>The hits the server received, in the order sent.</summary>
        private List<short> Hits()
        {
            List<short> hits = new List<short>();
            lock (sent) foreach (Protocol p in sent) if (p is KeyStar) hits.AddRange(((KeyStar)p).keygroup);
            return hits;
        }

        private static bool Judged(string grade)
        {
            return Active("Judge_" + grade + "(Clone)");
        }

        [Fact]
        public void AStarRoundJudgesTouchesAtTheNotesTimesSendsTheHitsAndEndsAtTheChartsEnd()
        {
            StartDance("ann");
            Assert.True(Shown("UIdanceRoom/dialog_playroom"));
            // The countdown: the chart starts three seconds on.
            Assert.InRange(GameClock.GetInstance().DeltaTime, -576, -500);

            // The chart's notes (their position is the chart's plus its version, 9): the top left zone at 201,
            // a little early, the middle left at 393, a little late, and the bottom left at 585 missed.
            Until(() => GameObject.Find("Star_a(Clone)") != null);
            Touch(180, 100f, 560f);
            Assert.True(Judged("Perfect"));
            Touch(400, 100f, 300f);
            Assert.True(Judged("Cool"));
            Assert.Equal("2", Text("UIdanceRoom/dialog_playroom/Combo/Label_num"));
            Until(() => Judged("Miss"));
            int[] counts = GameData.GetLocal().GetJudgeCounts();
            Assert.Equal(new[] { 1, 1, 0, 1 }, counts);
            // The long note of the second round (the top left zone at 1353): its hold plays the scene's clip.
            Touch(1353, 100f, 560f);
            Assert.True(GameObject.Find("HitLongClip(Clone)").GetComponent<AudioSource>().enabled);

            Until(() => AutoPlayRules.GetCurrent() == null, 200);
            Assert.Equal(new[] { 1, 2, 0, 3 }, GameData.GetLocal().GetJudgeCounts());
            // Two rounds, the show time between them.
            Assert.Equal("2", Text("UIdanceRoom/dialog_playroom/RoundCountDown/Label_round"));
            // Every judged note is sent, the last batch at the end.
            Until(() => Hits().Count == 6);
            // A hit's lowest four bits are its cue: the perfect's, then the cool's.
            Assert.Equal(new[] { (int)Offset.Eleventh, (int)Offset.Ninth }, new[] { Hits()[0] & 15, Hits()[1] & 15 });
        }
    
        /// <summary>A key pressed in the first frame at or past the chart position, released in the frame at or
        /// past another.</summary>
        private static void Hold(KeyCode key, int press, int release)
        {
            Until(() => GameClock.GetInstance().DeltaTime + 19.2f >= press, 200);
            Input.Press(key);
            Engine.Step(0.1f);
            Until(() => GameClock.GetInstance().DeltaTime + 19.2f >= release, 200);
            Input.Release(key);
            Engine.Step(0.1f);
        }

        [Fact]
        public void AKeyLaneRoundJudgesHeldKeysOnTheChartsLanesAndEnds()
        {
            StartDance("bob", Metadata.GameMode.VOSNormal4Key, 2);
            // The chart's lanes: d (notes at 192 and 768), f (a long note from 384 to 576), j (960), k.
            Assert.Equal(new[] { "d", "f", "j", "k" }, System.Array.ConvertAll(Inventory.JudgeSystem.Instance.Notes, lane => lane.Current()));
            Hold(KeyCode.D, 180, 200);
            Assert.True(Active("Perfect"));
            Hold(KeyCode.F, 380, 570);
            // The long note is judged at its head and every 24 ticks held: nine, a combo of ten, on the HUD too.
            Assert.Equal(new[] { 10, 0, 0, 0 }, GameData.GetLocal().GetJudgeCounts());
            Assert.True(Active("Digit1") && Active("Digit0"));
            Assert.Equal("10", Text("UIdanceRoom/dialog_playroom/Combo/Label_num"));
            Hold(KeyCode.D, 780, 800);
            Assert.True(Active("Cool"));
            Until(() => AutoPlayRules.GetCurrent() == null, 200);
            // The note of lane j was missed: it breaks the combo.
            Assert.Equal(new[] { 10, 1, 0, 1 }, GameData.GetLocal().GetJudgeCounts());
            Assert.Equal(0, GameData.GetLocal().GetStageIndex());
            // Each judgement went to the server by its cue (KeyRhythm): the list scores ten perfects and a cool.
            Until(() => Shown("UIScoreListRoot/dialog_scorelist"), 300);
            Assert.Equal("1. Ann Lee 108", Text("UIScoreListRoot/dialog_scorelist/Label_player1"));
        }

        /// <summary>The title's song, a window scrolling over it, and the difficulty's stars.</summary>
        private static void SongShown(string name, int difficulty)
        {
            const string Title = "UIWaitingRoomRoot/dialog_title/";
            Until(() => Text(Title + "Label_songModel") == name);
            for (int star = 1; star <= 6; star++)
            {
                Assert.Equal(star <= difficulty ? "common_sprite_a100" : "common_sprite_a99", Find(Title + "Sprite_star" + star).GetComponent<UISprite>().spriteName);
            }
        }

        [Fact]
        public void EveryRoundOfARunPlaysAndEndsInItsListAndTheWayBackLeavesThePlayRoom()
        {
            const string List = "UIScoreListRoot/dialog_scorelist";
            const string Chooser = "UICreateDanceSceneRoot/dialog_createDanceScene/";
            StartDance("eve");
            Until(() => Shown(List), 300);
            Click(List + "/Button_close");
            Until(() => GameLoop.Current() != null);
            Frames(1);
            Assert.Null(GameObject.Find("PlayRoom"));
            Assert.Null(GameObject.Find("StarResource"));
            Assert.Null(GameObject.Find("UIdanceRoom"));
            // The room played its mode's first song, none chosen; the owner chooses the key lanes' song.
            SongShown("Music 1", 2);
            Click("UIWaitingRoomRoot/dialog_title/Button_chooseMuisc");
            Until(() => Shown(Chooser + "Button_close"));
            Click(Chooser + "Button_modeVOSNormal4Key");
            Click(Chooser + "Button_music2");
            Click(Chooser + "Button_close");
            SongShown("Music 2", 3);

            // The second round begins and judges as the first did, and ends in its list.
            Click(StartButton);
            Until(() => AutoPlayRules.GetCurrent() != null);
            Hold(KeyCode.D, 180, 200);
            Assert.True(Active("Perfect"));
            Until(() => Shown(List), 300);
            Assert.StartsWith("1. Ann Lee ", Text(List + "/Label_player1"));
        }
    }

    /// <summary>The server stand-in's start of a room's dance, played by raw clients.</summary>
    public class DanceServerTests : System.IDisposable
    {
        private readonly Server server = new Server();
        private readonly List<Peer> peers = new List<Peer>();

        public DanceServerTests()
        {
            server.Start(0);
        }

        public void Dispose()
        {
            foreach (Peer peer in peers) peer.Dispose();
            server.Stop();
        }

        private Peer Join(long roleId, int room)
        {
            Peer peer = new Peer(server, roleId, "D" + roleId);
            peers.Add(peer);
            peer.Send(new RoomEnter { roomid = room, password = new LANRAREL.Common.Octets("") });
            peer.Last<RoomEnter_Re>();
            return peer;
        }

        [Fact]
        public void TheRoundEndsWhenItsStartsDancersEndedThoughAMemberGotReadyMeanwhile()
        {
            Peer owner = new Peer(server, 1, "Ann");
            peers.Add(owner);
            owner.Send(new RoomCreate());
            int room = owner.Last<RoomCreate_Re>().roomid;
            owner.Send(new RoomOperate { oper = 4 });
            owner.Last<DanceStart>();
            Peer late = Join(2, room);
            late.Send(new RoomOperate { oper = 2 });
            owner.Last<RoomOperate_Re>(r => r.oper == 2);
            owner.Send(new MusicEnd());
            Assert.Single(late.Last<MusicEnd>().scores);
        }

        [Fact]
        public void ASongBringsTheModeThatPlaysItsChartAndAModeThatDoesNotPlayTheChosenSongTakesItsOwnFirst()
        {
            Peer owner = new Peer(server, 1, "Ann");
            peers.Add(owner);
            owner.Send(new RoomCreate());
            owner.Last<RoomCreate_Re>();
            owner.Send(new RoomOperate { oper = 5, argument1 = Server.KeyLaneSong });
            Assert.NotNull(owner.Last<RoomNotify>(n => n.musicid == Server.KeyLaneSong && n.mode == (int)Metadata.GameMode.VOSNormal4Key));
            owner.Send(new RoomOperate { oper = 6, argument1 = (int)Metadata.GameMode.StarTouch });
            Assert.NotNull(owner.Last<RoomNotify>(n => n.musicid == 1 && n.mode == (int)Metadata.GameMode.StarTouch));
        }

        [Fact]
        public void OnlyTheOwnerChoosesTheModeAndStartsTheDanceOfTheOwnerAndTheReadyMembersAndEveryMemberHearsItAndItsCountdown()
        {
            Peer owner = new Peer(server, 1, "Ann");
            peers.Add(owner);
            owner.Send(new RoomCreate());
            int room = owner.Last<RoomCreate_Re>().roomid;
            Peer ready = Join(2, room);
            Peer watching = Join(3, room);
            ready.Send(new RoomOperate { oper = 2 });
            owner.Last<RoomOperate_Re>();
            ready.Send(new RoomOperate { oper = 6, argument1 = (int)Metadata.GameMode.VOSNormal4Key });
            Assert.NotNull(ready.Last<RoomOperate_Re>(r => r.oper == 6 && r.retcode != 0));
            owner.Send(new RoomOperate { oper = 6, argument1 = (int)Metadata.GameMode.VOSNormal4Key });
            Assert.NotNull(watching.Last<RoomNotify>(n => n.mode == (int)Metadata.GameMode.VOSNormal4Key));

            watching.Send(new RoomOperate { oper = 4 });
            owner.Send(new RoomOperate { oper = 4 });
            foreach (Peer peer in new[] { owner, ready, watching })
            {
                DanceStart start = peer.Last<DanceStart>();
                Assert.Equal(new[] { 1L, 2L }, System.Linq.Enumerable.Select(start.players, p => p.roleid));
                // No song chosen: the first of the key lanes' mode.
                Assert.Equal(new[] { 2, 1 }, new[] { start.musicid, start.mode });
                Assert.Equal(Server.Countdown, peer.Last<DanceSync>().sec);
                Assert.Equal(1, peer.Count<DanceStart>());
            }
        }
    }
}
