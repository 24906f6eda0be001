using System.Collections;
using System.Collections.Generic;
using System.IO;
using App.Avatars;

namespace Inventory
{
    /// <summary>
    /// The chart the game is set to. Its shape tells the login world which login to show: Circle is the
    /// game's own login, any other the platform's start page. It holds the chart's track layers (its
    /// groups of marks, enumerated layer by layer), the dance steps the avatars play along the
    /// timeline, the position the song ends at and whether an ending scene follows.
    /// </summary>
    public class ChartConfig : IEnumerable<ItemGroup>
    {
        /// <summary>
        /// A step of the dance timeline: the clip the avatars play from a position on, its beat count
        /// (beatCount), the beats of each 96-tick segment (segmentBeats) that set the clip's speed, and the scroll
        /// speed (scrollSpeed) of the marks from that position on.
        /// </summary>
        public class ScenarioStep : IPageInfo
        {
            private string clip;
            private int start;
            private int capacity;
            public float scrollSpeed = 1f;
            public int beatCount;
            public int[] segmentBeats = new int[0];

            public string GetTitle()
            {
                return this.clip;
            }

            public int GetIndex()
            {
                return this.start;
            }

            public int GetCapacity()
            {
                return this.capacity;
            }




            public void Read(BinaryReader reader)
            {
                this.clip = reader.ReadString();
                this.start = reader.ReadInt32();
                this.capacity = reader.ReadInt32();
                this.scrollSpeed = reader.ReadSingle();
                this.beatCount = reader.ReadInt32();
                this.segmentBeats = new int[reader.ReadInt32()];
                for (int i = 0; i < this.segmentBeats.Length; i++)
                {
                    this.segmentBeats[i] = reader.ReadInt32();
                }
            }
        }

        /// <summary>
        /// The text lines of a show-time mark and whether it is long.
        /// </summary>
        public class ChartPayload
        {
            private string[] lines = new string[0];
            public bool isLong;

            public string[] GetLines()
            {
                return this.lines;
            }
        }

        /// <summary>
        /// The current chart; GetCurrent returns the same object.
        /// </summary>
        public static ChartConfig current = new ChartConfig();

        /// <summary>
        /// The position the chart's first bar starts at; bars of 384 ticks are counted from it.
        /// </summary>
        public static int firstBarPosition;

        private Shape _shape = Shape.Circle;

        private TrackLayers layers;

        private ScenarioStep[] steps = new ScenarioStep[0];

        private int endPosition;

        private bool hasEnding;

        public static ChartConfig GetCurrent()
        {
            return current;
        }

        public Shape GetShape()
        {
            return _shape;
        }

        /// <summary>
        /// Reads a chart: its version, the start of the first bar, the track layers, the dance steps,
        /// the end position and the ending flag.
        /// </summary>
        public void Load(BinaryReader reader)
        {
            int version = reader.ReadInt32();
            firstBarPosition = reader.ReadInt32();
            TrackLayers tracks = new TrackLayers();
            tracks.Load(reader, version);
            ScenarioStep[] timeline = new ScenarioStep[reader.ReadInt32()];
            for (int i = 0; i < timeline.Length; i++)
            {
                timeline[i] = new ScenarioStep();
                timeline[i].Read(reader);
            }
            this.steps = timeline;
            this.endPosition = reader.ReadInt32();
            this.hasEnding = reader.ReadBoolean();
            this.layers = tracks;
        }

        internal TrackLayers GetLayers()
        {
            return this.layers;
        }

        public ScenarioStep[] GetSteps()
        {
            return this.steps;
        }

        /// <summary>
        /// True once every group has stepped past its last mark.
        /// </summary>
        public bool IsFinished()
        {
            foreach (ItemGroup group in this)
            {
                if (group.Current() != null)
                {
                    return false;
                }
            }
            return true;
        }

        public int GetEndPosition()
        {
            return this.endPosition;
        }

        public bool HasEnding()
        {
            return this.hasEnding;
        }

        public IEnumerator<ItemGroup> GetEnumerator()
        {
            if (this.layers == null)
            {
                yield break;
            }
            for (int i = 0; i < TrackLayers.GetKindCount(); i++)
            {
                List<ItemGroup> groups = this.layers.GetTracks((ItemKind)i);
                if (groups == null)
                {
                    continue;
                }
                foreach (ItemGroup group in groups)
                {
                    yield return group;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
