using System;
using Inventory;

namespace App
{
    /// <summary>
    /// The timing curve of hits: the current chart played against the game clock. It gives each
    /// position's offset from now in seconds, hands out the chart's tracks once they are loaded, and
    /// ends the song at the end position it is given, calling back the listeners of the end. A newly
    /// loaded chart is a new song: its stop, end and listeners start afresh.
    /// </summary>
    public class HitCurve
    {
        private static HitCurve instance;

        private TrackLayers song;

        private bool stopped;

        private int endPosition = int.MaxValue;

        private bool stopAtEnd;

        private bool ended;

        private Action<HitCurve> onEnd;

        public static HitCurve GetInstance()
        {
            if (instance == null)
            {
                instance = new HitCurve();
            }
            return instance;
        }


        public GameClock GetClock()
        {
            return GameClock.GetInstance();
        }


        /// <summary>
        /// How far now is past the position, in seconds: negative before it, positive after.
        /// </summary>
        public float GetRelativePos(int position)
        {
            GameClock clock = this.GetClock();
            return (clock.DeltaTime - position) / clock.SecondsToPosition(1f);
        }


        internal TrackLayers GetTracks()
        {
            return ChartConfig.GetCurrent().GetLayers();
        }

        public bool IsLoaded()
        {
            return this.GetTracks() != null;
        }

        /// <summary>
        /// Stops the song; the speed is how fast its sound would fade out, which changes nothing here.
        /// </summary>
        public void Stop(Speed speed)
        {
            this.FollowChart();
            this.stopped = true;
        }

        /// <summary>
        /// The seed shared by every player of the chart: it is made from the chart alone.
        /// </summary>
        public uint GetSeed()
        {
            ChartConfig chart = ChartConfig.GetCurrent();
            uint seed = (uint)ChartConfig.firstBarPosition;
            seed = seed * 31u + (uint)chart.GetEndPosition();
            seed = seed * 31u + (uint)chart.GetSteps().Length;
            return seed;
        }

        /// <summary>
        /// The state of the song: Low once stopped, Medium while the chart loads, Ultra while it
        /// plays and High after its end. Reaching the end, when stopping there is asked for, calls the
        /// end listeners once.
        /// </summary>
        public Quality GetState()
        {
            this.FollowChart();
            if (this.stopped)
            {
                return Quality.Low;
            }
            if (!this.IsLoaded())
            {
                return Quality.Medium;
            }
            if (!this.ended && this.stopAtEnd && this.GetClock().DeltaTime >= this.endPosition)
            {
                this.ended = true;
                if (this.onEnd != null)
                {
                    this.onEnd(this);
                }
            }
            return this.ended ? Quality.High : Quality.Ultra;
        }

        /// <summary>
        /// Sets the position the song ends at.
        /// </summary>
        public void SetEndPosition(int position)
        {
            this.FollowChart();
            this.endPosition = position;
        }

        /// <summary>
        /// Whether the song stops at its end position.
        /// </summary>
        public void SetStopAtEnd(bool value)
        {
            this.FollowChart();
            this.stopAtEnd = value;
        }

        /// <summary>
        /// Adds a listener called once when the song reaches its end.
        /// </summary>
        public void AddEndListener(Action<HitCurve> callback)
        {
            this.FollowChart();
            this.onEnd += callback;
        }

        /// <summary>
        /// Starts a new song when the current chart's tracks are not the ones played so far.
        /// </summary>
        private void FollowChart()
        {
            TrackLayers tracks = this.GetTracks();
            if (tracks == this.song)
            {
                return;
            }
            this.song = tracks;
            this.stopped = false;
            this.ended = false;
            this.endPosition = int.MaxValue;
            this.stopAtEnd = false;
            this.onEnd = null;
        }
    }
}
