/*
 * Runs judging for the score tracks when the current AutoPlayRules object is of this class.
 * OnRelease rebuilds all state from HitCurve: the miss window edges, the track array, the subset
 * of active tracks, the hit-position table and a fresh JudgeCounter. It then steps each track
 * once. OnMiss stops the panel objects and clears the arrays, which makes IsActive false and stops
 * OnTimeUpdate from relayouting. Note processors read the miss positions through Instance, and
 * JudgeAt forwards timing deltas to the counter.
 */
using System.Collections.Generic;
using UnityEngine;
using App;
using Logger = App.Avatars.Logger;

namespace Inventory
{
    class JudgeSystem : AutoPlayRules
    {
        HitPositionTable _hitPositions;
        JudgeCounter _counter;
        /// <summary>
        /// The window edges are given in seconds around a note: 0.3 before it and 0.2 after it.
        /// _InitMissPositions turns them into chart positions.
        /// </summary>
        float _leftMissOffset = -0.3f;
        float _rightMissOffset = 0.2f;

        /// <summary>
        /// Null whenever the current rules object is another AutoPlayRules type.
        /// </summary>
        public static JudgeSystem Instance
        {
            get { return AutoPlayRules.GetCurrent() as JudgeSystem; }
        }

        public int LeftMissPosition { private set; get; }

        public int RightMissPosition { private set; get; }

        public KeyLaneTrack[] Notes { private set; get; }

        public KeyLaneTrack[] ActiveNotes { private set; get; }

        public override bool IsActive
        {
            get { return null != ActiveNotes; }
        }

        public override void OnEnter()
        {
        }

        public override void OnPress()
        {
        }

        protected override void OnRelease()
        {
            HitCurve curve = HitCurve.GetInstance();
            _InitMissPositions();
            TrackLayers layers = curve.GetTracks();
            // The arrays are cleared before the rebuild, so IsActive reads false while they are
            // being replaced.
            Notes = null;
            ActiveNotes = null;
            _hitPositions = null;
            _counter = new JudgeCounter();

            List<ItemGroup> groups = layers.GetTracks(ItemKind.Score);
            List<KeyLaneTrack> tracks = new List<KeyLaneTrack>();
            for (int i = 0; i < groups.Count; i++)
            {
                // The cast assumes every Score group is a KeyLaneTrack; any other type would throw
                // InvalidCastException.
                tracks.Add((KeyLaneTrack)groups[i]);
            }

            Notes = tracks.ToArray();

            List<KeyLaneTrack> activeTracks = new List<KeyLaneTrack>();
            for (int i = 0; i < Notes.Length; i++)
            {
                if (Notes[i].IsActive())
                {
                    activeTracks.Add(Notes[i]);
                }
            }
            ActiveNotes = activeTracks.ToArray();
            // The position table is built from all tracks, not only the active ones.
            _hitPositions = new HitPositionTable(Notes);

            ExtendedEnumerable.ForEach(Notes, track => track.OnStep());
        }

        protected override void OnMiss()
        {
            MBVosPanel panel = MBVosPanel.Instance;
            if (null != panel)
            {
                // BroadcastMessage reaches the panel and all of its descendants, where
                // MBVosMarkHitOnce and MBVosSectionLine destroy themselves on _Stop.
                // DontRequireReceiver avoids errors on objects that lack the method.
                panel.BroadcastMessage("_Stop", null, SendMessageOptions.DontRequireReceiver);
            }
            Notes = null;
            ActiveNotes = null;
        }

        protected override void OnTimeUpdate(Quality quality)
        {
            if (!IsActive)
            {
                return;
            }
            foreach (KeyLaneTrack track in Notes)
            {
                track.Relayout();
            }
        }

        public void NotifyLevelChanged(int level)
        {
            // Does nothing until OnRelease has built the hit-position table.
            if (_hitPositions != null)
            {
                _hitPositions.Notify(level);
            }
        }

        /// <summary>
        /// Converts the second offsets into chart positions with the current timing, truncated
        /// toward zero. The note processors add them to a note's position to form its judge window.
        /// </summary>
        void _InitMissPositions()
        {
            LeftMissPosition = (int)GetTiming().SecondsToPosition(_leftMissOffset);
            RightMissPosition = (int)GetTiming().SecondsToPosition(_rightMissOffset);
            Logger.Info("LeftMissPos={0}, RightMissPos={1}", new object[] { LeftMissPosition, RightMissPosition });
        }

        public void JudgeAt(float delta)
        {
            // Deltas that arrive before the first OnRelease are dropped, since the counter is
            // created there.
            if (_counter != null)
            {
                _counter.Judge(delta);
            }
        }
    }
}
