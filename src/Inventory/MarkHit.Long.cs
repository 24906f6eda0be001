/*
 * Judges a long note as a run of steps spaced ProcessPerfect apart, starting at the note's
 * position. Activation sets the judge window and queues the note's marker for its lane. The first
 * early signal starts the hold and reports the first step. After that, each OnRelease call reports
 * at most one step once the clock reaches the next step position before the note's end. Ending the
 * hold through OnPerfect or OnLate reports a final step, fills every remaining step up to the end,
 * and tells the view to disable itself.
 */
using UnityEngine;
using App;

namespace Inventory
{
    class LongNoteProcessor : JudgeState
    {
        /// <summary>
        /// Position of the next step to report; each _Judge call advances it by ProcessPerfect.
        /// </summary>
        int _nextJudgePos;
        bool _isHolding;

        public LongNoteProcessor(JudgeNote note) : base(note)
        {
        }

        /// <summary>
        /// Spacing in chart positions between the judged steps of a long note. HitPositionTable
        /// samples with the same value, so its slots line up with these steps.
        /// </summary>
        public static int ProcessPerfect
        {
            get { return 24; }
        }

        protected override void OnActivate()
        {
            JudgeSystem system = JudgeSystem.Instance;
            ChartMark mark = Note();
            int center = mark.GetPosition();
            SetJudgeLeft(center + system.LeftMissPosition);
            SetJudgeRight(center + JudgeNote.IsLong() + system.RightMissPosition);
            _nextJudgePos = center;

            MBVosTrackSingleKey.TryCreateMarkHit(mark.GetGroup().GetDepth(), Note());
        }

        protected override void OnEarly()
        {
            // The _isHolding guard means the window is widened by the note's length and the first
            // step is reported only once.
            if (!_isHolding)
            {
                ChartMark mark = Note();
                SetJudgeRight(JudgeRight() + mark.GetLength());
                _isHolding = true;

                float rel = HitCurve.GetInstance().GetRelativePos(mark.GetPosition());
                _Judge(rel, Grade.Good, false);
            }
        }

        protected override void OnPerfect()
        {
            // Without an active hold this does nothing, so a second end signal is ignored.
            if (_isHolding)
            {
                _isHolding = false;

                ChartMark mark = Note();
                float rel = HitCurve.GetInstance().GetRelativePos(mark.GetPosition() + mark.GetLength());
                _Judge(rel, Grade.Bad, true);
                _JudgeRemaining();
                _Disable();
            }
        }

        protected override void OnLate()
        {
            // Unlike OnPerfect, this runs whether or not the hold started. float.MaxValue stands
            // in for a timing that has no real value.
            _isHolding = false;
            float positive = float.MaxValue;
            _Judge(positive, Grade.Miss, true);
            _JudgeRemaining();
            _Disable();
        }

        void _Disable()
        {
            if (null != View())
            {
                View().SendMessage("_Disable");
            }
        }

        protected override void OnRelease()
        {
            if (_isHolding)
            {
                GameClock clock = HitCurve.GetInstance().GetClock();
                // The clock's DeltaTime is compared with chart positions, as TryGetVisiblePosition
                // also does.
                int beatPos = clock.DeltaTime;
                ChartMark mark = Note();
                bool overEnd = beatPos >= mark.GetPosition() + mark.GetLength();

                if (!overEnd
                    && beatPos >= _nextJudgePos)
                {
                    _Judge(0f, Grade.Perfect, false);
                }
            }
        }

        void _Judge(float rel, Grade grade, bool isFinal)
        {
            int index = HitPositionTable.ToIndex(_nextJudgePos);
            ReportJudge(index, rel, grade, isFinal);
            _nextJudgePos += ProcessPerfect;
        }

        /// <summary>
        /// Example: start 0, length 72 and _nextJudgePos 24 after one step report steps 24, 48 and
        /// 72, leaving _nextJudgePos at 96.
        /// </summary>
        void _JudgeRemaining()
        {
            ChartMark mark = Note();
            int end = mark.GetPosition() + mark.GetLength();
            while (_nextJudgePos <= end)
            {
                _Judge(float.MaxValue, Grade.Excellent, false);
            }
        }
    }
}
