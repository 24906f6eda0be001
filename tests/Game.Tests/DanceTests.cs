using System.Collections.Generic;
using System.Reflection;
using App;
using App.Avatars;
using Inventory;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class DanceTests : SceneTest
    {
        static T Field<T>(System.Type type, object owner, string name)
        {
            return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).GetValue(owner);
        }

        static bool[] Down { get { return Field<bool[]>(typeof(NoteJudge), null, "buttonDown"); } }
        static bool[] Up { get { return Field<bool[]>(typeof(NoteJudge), null, "buttonUp"); } }
        static bool[] Swipes { get { return Field<bool[]>(typeof(NoteJudge), null, "swipeFlags"); } }

        static void Touch(float x, float y, TouchPhase phase)
        {
            Input.touches = new[] { new Touch(0, new Vector2(x, y), phase) };
        }

        public override void Dispose()
        {
            Screen.width = 1024;
            Screen.height = 768;
            GameOptions.GetInstance().SetMode(default(Metadata.GameMode));
            LocalPlayer.SetInstance(null);
            ChartSession.GetInstance().Begin(Loop.Once, default(Metadata.GameMode));
            base.Dispose();
        }

        [Fact]
        public void TouchZonesMapToTheSixButtonsAndSwipesNeedAFarEnoughTravel()
        {
            Screen.width = 1920;
            Screen.height = 1080;
            // Zones 640 x 270: rows from y 135, 405 and 675; the right column from x 1280.
            (float x, float y, int button)[] taps = { (100, 800, 7), (100, 500, 4), (100, 200, 1), (1800, 800, 9), (1800, 500, 6), (1800, 200, 3), (960, 500, 0), (100, 100, 0) };
            foreach (var tap in taps)
            {
                Touch(tap.x, tap.y, TouchPhase.Began);
                NoteJudge.PollButtons(false, false);
                for (int i = 0; i < Down.Length; i++) Assert.Equal(i == tap.button, Down[i]);
            }
            // A half turned off leaves its touches on no button.
            Touch(100, 800, TouchPhase.Began);
            NoteJudge.PollButtons(true, false);
            Assert.True(Down[0]);
            Assert.False(Down[7]);

            // A swipe on the left half: up by more than a sixteenth of the height (67.5 px).
            Touch(100, 300, TouchPhase.Began);
            NoteJudge.PollButtons(false, false);
            Touch(100, 400, TouchPhase.Ended);
            NoteJudge.PollButtons(false, false);
            Assert.True(Up[1]);
            Assert.Equal(new[] { true, false, false, false }, Swipes);
            // On the right half down, and a short travel is no swipe.
            Touch(1800, 600, TouchPhase.Began);
            NoteJudge.PollButtons(false, false);
            Touch(1800, 500, TouchPhase.Ended);
            NoteJudge.PollButtons(false, false);
            Assert.Equal(new[] { false, false, false, true }, Swipes);
            Touch(1800, 600, TouchPhase.Began);
            NoteJudge.PollButtons(false, false);
            Touch(1800, 560, TouchPhase.Ended);
            NoteJudge.PollButtons(false, false);
            Assert.Equal(new[] { false, false, false, false }, Swipes);

            // Touch mode: quadrants, lower left 1, upper left 7, lower right 3, upper right 9.
            GameOptions.GetInstance().SetMode(Metadata.GameMode.StarTouch);
            (float x, float y, int button)[] quarters = { (100, 100, 1), (100, 900, 7), (1800, 100, 3), (1800, 900, 9) };
            foreach (var q in quarters)
            {
                Touch(q.x, q.y, TouchPhase.Began);
                NoteJudge.PollButtons(false, false);
                for (int i = 0; i < Down.Length; i++) Assert.Equal(i == q.button, Down[i]);
            }
            // Its swipe threshold is an eighth of half the height (67.5 px): 100 px up is one.
            Touch(1800, 300, TouchPhase.Began);
            NoteJudge.PollButtons(false, false);
            Touch(1800, 400, TouchPhase.Ended);
            NoteJudge.PollButtons(false, false);
            Assert.True(Up[3]);
            Assert.Equal(new[] { false, false, true, false }, Swipes);
        }

        [Fact]
        public void ALocalSessionPlaysOnTheNamedButtonsAndAServedOneOnTouches()
        {
            Input.SetButton("StarTopLeft", KeyCode.F);
            Input.Press(KeyCode.F);
            Input.Press(KeyCode.Space);
            Frames(1);
            // The lower right zone of a 1024 x 768 screen.
            Touch(900, 150, TouchPhase.Began);
            ChartSession.GetInstance().Begin(Loop.Forever, default(Metadata.GameMode));
            NoteJudge.PollButtons(false, false);
            for (int i = 0; i < Down.Length; i++) Assert.Equal(i == 7 || i == 10, Down[i]);

            // Played with the server, the buttons give way to the touches.
            ChartSession.GetInstance().Begin(Loop.Once, default(Metadata.GameMode));
            NoteJudge.PollButtons(false, false);
            for (int i = 0; i < Down.Length; i++) Assert.Equal(i == 3, Down[i]);
        }

        [Fact]
        public void HitsArePackedAndTheAccuracyIsTheMeanWeightOfTheJudgements()
        {
            new LocalPlayer("dancer", Metadata.Gender.Female);
            GameData data = GameData.GetLocal();
            HitTracker tracker = new HitTracker();
            Assert.Equal(0.0, tracker.GetAccuracy());

            // -0.05 s is a perfect, -0.28 s a bad, half a second late a miss.
            Assert.Equal(JudgeType.Perfect, data.Judge(-0.05f));
            Assert.Equal(JudgeType.Bad, data.Judge(-0.28f));
            Assert.Equal(JudgeType.Miss, data.Judge(0.5f));
            Assert.Equal(new[] { 1, 0, 1, 1 }, data.GetJudgeCounts());
            Assert.Equal(2, data.GetHitCount());
            Assert.Equal(1, data.GetMissCount());
            Assert.Equal(0, data.GetStageIndex());
            // (10 + 5 + 0) / (3 * 10)
            Assert.Equal(0.5, tracker.GetAccuracy(), 6);

            Mark flick = new Mark();
            flick.SetKind(NoteJudge.NoteKind.Flick);
            flick.SetPosition(1);
            flick.SetAuto(true);
            flick.SetLength(1);
            data.SetCurrentLane(0);
            Assert.Equal(JudgeType.Perfect, data.Judge(-0.01f));
            tracker.RecordHit(0, flick);
            tracker.RecordHit(0, null);
            Mark tap = new Mark();
            tap.SetKind(NoteJudge.NoteKind.Tap);
            data.SetCurrentLane(-1);
            tap.SetLength(2);
            tracker.RecordHit(0, tap);

            // Counter 1 in bits 8 up, kind 2 in bits 4-7, the cue (Eleventh) in bits 0-3, then auto and aeration.
            List<short> hits = Field<List<short>>(typeof(HitTracker), tracker, "hits");
            Assert.Equal(new short[] { 0x120 | (int)Offset.Eleventh | 2048 | 1024, (short)(int)Offset.Eleventh }, hits);
            Assert.Equal(2, tracker.GetHitCount());
            Assert.Equal("counts=(HitOnce:1, HitTwice:0, HitLong:1)", tracker.ToString());

            // A bar of 384 ticks from the chart's start.
            Assert.Equal(2, HitTracker.GetSegmentIndex(ChartConfig.firstBarPosition + 800));
        }
    }
}
