/*
 * Builds the list of slot indices that a chart's judged notes fall on; PositionTableBase keeps one
 * counter per collected entry. A short note adds the slot of its position. A long note adds one
 * slot for every ProcessPerfect step from its start through its end, matching the steps that
 * LongNoteProcessor reports.
 */
using System.Collections.Generic;
using Logger = App.Avatars.Logger;

namespace Inventory
{
    class HitPositionTable : PositionTableBase
    {
        public HitPositionTable(IEnumerable<KeyLaneTrack> tracks)
        {
            Logger.Assert(null != tracks);
            positions = _CollectPositions(tracks);
            counters = new int[positions.Length];
        }

        int[] _CollectPositions(IEnumerable<KeyLaneTrack> tracks)
        {
            int step = LongNoteProcessor.ProcessPerfect;
            List<int> result = new List<int>();
            foreach (KeyLaneTrack track in tracks)
            {
                // Tracks for which GetBounds returns true contribute no positions.
                if (track.GetBounds())
                {
                    continue;
                }
                foreach (JudgeNote note in track.GetChildren())
                {
                    ChartMark mark = note;
                    int start = mark.GetPosition();
                    if (!mark.IsLong())
                    {
                        AddPosition(result, ToIndex(start));
                    }
                    else
                    {
                        int length = mark.GetLength();
                        int pos = start;
                        // The bound is inclusive. Example: start 0, length 48 and step 24 sample
                        // positions 0, 24 and 48, and ToIndex maps all three to slot 0.
                        while (pos <= start + length)
                        {
                            AddPosition(result, ToIndex(pos));
                            pos += step;
                        }
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Uses integer division, so positions 0 to 767 map to slot 0 and 768 maps to slot 1;
        /// negative positions truncate toward zero.
        /// </summary>
        public static int ToIndex(int position)
        {
            return position / 768;
        }
    }
}
