using System.Collections.Generic;
using System.IO;
using App;
using Inventory;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The marks of a chart: a chart file read through ChartConfig into its layers of groups, the
    /// show-time sections of its TrackGroup and the scroll speeds of the star marks.
    /// </summary>
    public class ChartTests : SceneTest
    {
        readonly ChartConfig saved = ChartConfig.current;

        public override void Dispose()
        {
            ChartConfig.current = saved;
            GameClock.GetInstance().Stop();
            base.Dispose();
        }

        /// <summary>A show-time section: position, length and lane.</summary>
        struct Section
        {
            public int Position, Length;
            public Lane Lane;
            public Section(int position, int length, Lane lane) { Position = position; Length = length; Lane = lane; }
        }

        /// <summary>
        /// A chart file as ChartConfig.Load reads it: version, first bar, the layers the version
        /// stores (only the TrackGroup layer filled), the dance steps (start, scroll speed), the end
        /// position and the ending flag.
        /// </summary>
        static ChartConfig Chart(int version, Section[] sections, params float[][] steps)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);
            w.Write(version);
            w.Write(0);
            int layers = version < 7 ? 7 : version < 8 ? 8 : 9;
            for (int layer = 0; layer < layers; layer++)
            {
                if (layer != (int)ItemKind.j || sections.Length == 0)
                {
                    w.Write(0);
                    continue;
                }
                w.Write(1);
                w.Write(0);
                w.Write(sections.Length);
                foreach (Section s in sections)
                {
                    w.Write(s.Position);
                    w.Write(s.Length);
                    w.Write((int)s.Lane);
                    w.Write(1);
                    w.Write("line");
                    w.Write(false);
                }
            }
            w.Write(steps.Length);
            foreach (float[] step in steps)
            {
                w.Write("clip");
                w.Write((int)step[0]);
                w.Write(0);
                w.Write(step[1]);
                w.Write(4);
                w.Write(0);
            }
            w.Write(9600);
            w.Write(true);
            stream.Position = 0;
            ChartConfig chart = new ChartConfig();
            chart.Load(new BinaryReader(stream));
            return chart;
        }

        static TrackGroup Sections(ChartConfig chart)
        {
            foreach (ItemGroup group in chart) if (group.GetKind() == ItemKind.j) return (TrackGroup)group;
            return null;
        }

        static ShowTimeMark At(TrackGroup group, int index) { return (ShowTimeMark)group.ItemAt(index); }

        [Fact]
        public void SectionsReadFromAChartAreLinkedAndCoverTheirHalfOpenSpan()
        {
            Section[] sections =
            {
                new Section(0, 500, Lane.Right),
                new Section(500, 400, Lane.Extra),
                new Section(900, 100, Lane.Center),
                new Section(1000, 200, Lane.Right),
                new Section(1300, 100, Lane.Extra),
            };
            // Every version stores its own count of layers; the steps after them must still line up.
            foreach (int version in new[] { 6, 7, 9 })
            {
                ChartConfig chart = Chart(version, sections, new[] { 96f, 2f });
                Assert.Equal(9600, chart.GetEndPosition());
                Assert.True(chart.HasEnding());
                Assert.Equal(96, chart.GetSteps()[0].GetIndex());
                Assert.Equal(2f, chart.GetSteps()[0].scrollSpeed);

                TrackGroup group = Sections(chart);
                Assert.Equal(5, group.GetChildren().Count);
                Assert.Same(group, group.ItemAt(0).GetGroup());
                Assert.Equal(Lane.Extra, At(group, 1).GetGroup());
                Assert.Equal(new[] { "line" }, At(group, 1).GetPosition());

                // A first section at 0 in the Right lane may be skipped.
                Assert.True(At(group, 0).IsSkipAllowed());
                // Right ends where Extra starts: linked.
                Assert.True(At(group, 0).IsCameraOverridden());
                Assert.True(At(group, 1).IsSkipAllowed());
                // Extra then Center: not linked, though they touch.
                Assert.False(At(group, 1).IsCameraOverridden());
                Assert.False(At(group, 2).IsSkipAllowed());
                // Center then Right: the earlier lane does not link.
                Assert.False(At(group, 2).IsCameraOverridden());
                Assert.False(At(group, 3).IsSkipAllowed());
                // Right then Extra with a gap: not linked.
                Assert.False(At(group, 3).IsCameraOverridden());
                Assert.False(At(group, 4).IsSkipAllowed());

                // The lane at a position: the section that covers it, Left outside any.
                Assert.Equal(Lane.Left, group.GetOrAdd(-1));
                Assert.Equal(Lane.Right, group.GetOrAdd(0));
                Assert.Equal(Lane.Right, group.GetOrAdd(499));
                Assert.Equal(Lane.Extra, group.GetOrAdd(500));
                Assert.Equal(Lane.Center, group.GetOrAdd(999));
                Assert.Equal(Lane.Right, group.GetOrAdd(1199));
                Assert.Equal(Lane.Left, group.GetOrAdd(1200));
                Assert.Equal(Lane.Left, group.GetOrAdd(1400));
                At(group, 3).SetAutoStart(true);
                Assert.Equal(Lane.Left, group.GetOrAdd(1100));
            }
        }

        [Fact]
        public void SectionsRunOnTheClockAndHandOnToTheNext()
        {
            TrackGroup group = Sections(Chart(9, new[]
            {
                new Section(0, 1000, Lane.Center),
                new Section(1000, 1000, Lane.Center),
            }));
            GameClock clock = GameClock.GetInstance();
            ShowTimeMark first = At(group, 0), second = At(group, 1);

            clock.Play(120f, -10);
            group.Relayout();
            Assert.Equal(ShowTimeMark.ShowTimeState.Waiting, first.GetEndPosition());

            clock.Play(120f, 0);
            group.Relayout();
            Assert.Equal(ShowTimeMark.ShowTimeState.Running, first.GetEndPosition());
            group.Relayout();
            Assert.Equal(ShowTimeMark.ShowTimeState.Ending, first.GetEndPosition());
            // A section ends 384 ticks before its end.
            clock.Play(120f, 615);
            group.Relayout();
            Assert.Equal(ShowTimeMark.ShowTimeState.Ending, first.GetEndPosition());
            Assert.Same(first, group.Current());
            clock.Play(120f, 616);
            group.Relayout();
            Assert.Equal(ShowTimeMark.ShowTimeState.Finished, first.GetEndPosition());
            Assert.Same(second, group.Current());
            Assert.Equal(ShowTimeMark.ShowTimeState.Waiting, second.GetEndPosition());

            // The finished section is not run again; the next starts at its own position.
            clock.Play(120f, 1000);
            group.Relayout();
            Assert.Equal(ShowTimeMark.ShowTimeState.Finished, first.GetEndPosition());
            Assert.Equal(ShowTimeMark.ShowTimeState.Running, second.GetEndPosition());
        }

        [Fact]
        public void StarMarksTakeTheScrollSpeedOfTheLastStepReached()
        {
            ChartConfig.current = Chart(9, new Section[0], new[] { 100f, 2f }, new[] { 300f, 3f }, new[] { 310f, 4f }, new[] { 320f, 5f });
            MarkTrack track = new MarkTrack();
            foreach (int position in new[] { 400, 50, 300, 100, 200, 500 }) Assert.IsType<Mark>(track.GetOrAdd(position));
            // GetOrAdd keeps the marks in position order and finds an existing one.
            Assert.Same(track.ItemAt(2), track.GetOrAdd(200));
            List<int> positions = new List<int>();
            foreach (ChartMark mark in track) positions.Add(mark.GetPosition());
            Assert.Equal(new[] { 50, 100, 200, 300, 400, 500 }, positions);

            track.ApplySpeeds();
            List<float> speeds = new List<float>();
            foreach (ChartMark mark in track) speeds.Add(((Mark)mark).GetSpeed());
            // Before the first step 1, then the speed of the last step a mark has reached, however
            // many steps lie before it.
            Assert.Equal(new[] { 1f, 2f, 2f, 3f, 5f, 5f }, speeds);
        }

        static List<float> Lines(GameObject panel)
        {
            List<float> ys = new List<float>();
            foreach (Transform child in panel.transform)
                if (child.name == "SectionLine" && child.gameObject.activeSelf) ys.Add(child.localPosition.y);
            ys.Sort();
            return ys;
        }

        [Fact]
        public void KeyPanelBringsMeasureLinesIntoViewAtItsEasedSpeed()
        {
            ChartConfig.current = Chart(9, new Section[0]);
            GameClock clock = GameClock.GetInstance();
            clock.Play(120f, 0);
            GameObject panel = new GameObject("Panel");
            Child(panel, "JudgeLine");
            Child(panel, "PanelUp").transform.localPosition = new Vector3(0f, 1000f, 0f);
            GameObject line = Child(panel, "SectionLine");
            line.AddComponent<MBVosSectionLine>();
            line.SetActive(false);
            MBVosPanel vos = panel.AddComponent<MBVosPanel>();
            Frames(1);

            // 192 ticks a second at 120 bpm: speed 1 shows 200/192 units a tick. A chart with no
            // key lanes starts its lines at the first measure; only lines below PanelUp are made.
            Assert.Equal(new[] { 400f, 800f }, Lines(panel), new Close());
            clock.Play(120f, 384);
            Frames(1);
            Assert.Equal(new[] { 0f, 400f, 800f }, Lines(panel), new Close());

            // A new speed is eased in by a tenth of the gap a frame, then taken whole.
            vos.speed = 2f;
            Frames(1);
            Assert.Equal(1.1f, MBVosPanel.RealSpeed, 3);
            Assert.Equal(new[] { 0f, 440f, 880f }, Lines(panel), new Close());
            Frames(60);
            Assert.Equal(2f, MBVosPanel.RealSpeed);
            // The line of 1152 has left the view: no new line comes in.
            Assert.Equal(3, Lines(panel).Count);
            Assert.Equal(new[] { 0f, 800f }, Lines(panel).GetRange(0, 2), new Close());
        }

        class Close : IEqualityComparer<float>
        {
            public bool Equals(float a, float b) { return System.Math.Abs(a - b) < 0.01f; }
            public int GetHashCode(float f) { return 0; }
        }
    }
}
