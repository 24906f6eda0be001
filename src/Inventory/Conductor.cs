namespace Inventory
{
    /// <summary>
    /// Keeps the beat that the scene's effects follow: the tempo, the beat source with the highest
    /// priority, the last beat reached and the music's loudness levels.
    /// </summary>
    public class Conductor
    {
        public static readonly Conductor Instance = new Conductor();

        private float bpm;

        private IPriority source;

        private int beat = -1;

        private float level;

        private float secondLevel;

        /// <summary>
        /// Sets the tempo, in beats a minute.
        /// </summary>
        public void SetTempo(float beatsPerMinute)
        {
            bpm = beatsPerMinute;
        }

        /// <summary>
        /// Takes a beat source unless the one held has a higher priority.
        /// </summary>
        public void SetBeatSource(IPriority beatSource)
        {
            if (source == null || beatSource.GetPriority() >= source.GetPriority())
            {
                source = beatSource;
            }
        }

        /// <summary>
        /// A beat was reached.
        /// </summary>
        public void SetBeat(int beatIndex)
        {
            beat = beatIndex;
        }

        /// <summary>
        /// The music's loudness, 0 to 1, and its second level.
        /// </summary>
        public void SetLevels(float loudness, float second)
        {
            level = loudness;
            secondLevel = second;
        }
    }
}
