namespace App
{
    /// <summary>
    /// The dance's clock: the chart position of the music being played, in ticks (96 to a beat),
    /// and its tempo. It runs while the music plays, stops while the round is paused, and follows
    /// the server's time of the round when one is given.
    /// </summary>
    public class GameClock
    {
        public const int TicksPerBeat = 96;

        private static GameClock instance = new GameClock();

        private float bpm = 120f;

        private float seconds;

        private int startPosition;

        private bool playing;

        private bool paused;

        public static GameClock GetInstance()
        {
            return instance;
        }


        /// <summary>
        /// Starts the clock at a chart position with the music's tempo.
        /// </summary>
        public void Play(float beatsPerMinute, int position)
        {
            bpm = beatsPerMinute;
            startPosition = position;
            seconds = 0f;
            playing = true;
            paused = false;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            paused = true;
        }

        public void Resume()
        {
            paused = false;
        }

        /// <summary>
        /// Moves the clock on by a frame's time, while it runs.
        /// </summary>
        public void Advance(float deltaTime)
        {
            if (playing && !paused)
            {
                seconds += deltaTime;
            }
        }

        /// <summary>
        /// Sets the time played, in seconds from the start.
        /// </summary>
        public void Sync(float time)
        {
            seconds = time;
        }

        /// <summary>
        /// The chart position now, in ticks.
        /// </summary>
        public int DeltaTime
        {
            get { return startPosition + (int)SecondsToPosition(seconds); }
        }

        /// <summary>
        /// The tempo, in beats a minute.
        /// </summary>
        public float GetBpm()
        {
            return bpm;
        }

        /// <summary>
        /// The ticks played in a second.
        /// </summary>
        public float PlayTime
        {
            get { return bpm * TicksPerBeat / 60f; }
        }

        /// <summary>
        /// A time in seconds as a number of ticks at the tempo.
        /// </summary>
        public float SecondsToPosition(float time)
        {
            return time * PlayTime;
        }


        /// <summary>
        /// A number of ticks as a time in seconds at the tempo.
        /// </summary>
        public float BeatsToSeconds(int ticks)
        {
            return ticks / PlayTime;
        }

    }
}
