/*
 * Spawns measure lines on the panel. The start position is the earliest first-note position across
 * the active score tracks, rounded down to a multiple of TimePerMeasure. Each UpdateSectionLines
 * call clones the line prefab for every measure position that has become visible, advancing one
 * measure each time. Each measure position is therefore spawned once.
 */
using System.Collections.Generic;
using UnityEngine;
using App;
using Logger = App.Avatars.Logger;

namespace Inventory
{
    class SectionLineSpawner
    {
        const int TimePerMeasure = 384;

        GameObject prefabLine;
        int _timePos;

        public SectionLineSpawner(GameObject goSectionLine)
        {
            Logger.Assert(null != goSectionLine);

            prefabLine = goSectionLine;

            _timePos = _GetStartTimePos();
        }

        int _GetStartTimePos()
        {
            List<ItemGroup> tracks = HitCurve.GetInstance().GetTracks().GetTracks(ItemKind.Score);

            if (tracks == null)
            {
                // Without a score track list, the lines start one measure in.
                UnityEngine.Debug.Log("tracks= null");
                return TimePerMeasure;
            }

            // If no active track has notes, start keeps this value and is rounded down the same
            // way below.
            int start = int.MaxValue;
            foreach (ItemGroup track in tracks)
            {
                if (! track.IsActive())
                {
                    continue;
                }
                List<ChartMark> marks = track.GetChildren();
                if (marks == null
                    || marks.Count == 0)
                {
                    continue;
                }
                int time = marks[0].GetPosition();
                if (time < start)
                {
                    start = time;
                }
            }

            // Example: an earliest note at 1000 gives 1000 - 1000 % 384 = 768.
            start -= start % TimePerMeasure;

            Logger.Assert(start >= 0);

            return start;
        }

        public void UpdateSectionLines()
        {

            if (null == prefabLine)
            {
                return;
            }

            float pos;
            // Loops so that several measures can appear in one frame. A measure stays pending
            // until TryGetVisiblePosition reports it below the panel's top, and SetPos hands the
            // clone its measure position.
            while (MBVosPanel.TryGetVisiblePosition(_timePos, out pos))
            {
                GameObject goNewLine = ExtendedGameObject.Clone(prefabLine);

                goNewLine.SendMessage("SetPos", _timePos);
                _timePos += TimePerMeasure;
            }
        }
    }
}
