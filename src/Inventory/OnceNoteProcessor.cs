/*
 * Judges a single-hit note. Activation sets its window from the note's position and length,
 * widened by the shared miss offsets, and queues its marker for the lane. An early hit reports
 * Good at the note's slot and destroys the marker. A late signal reports Miss, with float.MaxValue
 * in place of a timing.
 */
using UnityEngine;
using App;

namespace Inventory
{
    class OnceNoteProcessor : JudgeState
    {
        public OnceNoteProcessor(JudgeNote note) : base(note)
        {
        }

        protected override void OnActivate()
        {
            JudgeSystem system = JudgeSystem.Instance;
            ChartMark mark = Note();
            int timePos = mark.GetPosition();
            SetJudgeLeft(timePos + system.LeftMissPosition);
            // Example: position 1000, length 0 and offsets -50 and 40 give a window from 950 to
            // 1040.
            SetJudgeRight(timePos + mark.GetLength() + system.RightMissPosition);

            MBVosTrackSingleKey.TryCreateMarkHit(mark.GetGroup().GetDepth(), Note());
        }

        protected override void OnEarly()
        {
            ChartMark mark = Note();
            int beatPos = mark.GetPosition();
            int index = HitPositionTable.ToIndex(beatPos);
            float rel = HitCurve.GetInstance().GetRelativePos(mark.GetPosition());

            ReportJudge(index, rel, Grade.Good, true);

            UnityEngine.Object.Destroy(View());
            // Clearing the view makes View() return null after the object is destroyed.
            SetView(null);
        }

        protected override void OnPerfect()
        {
        }

        protected override void OnLate()
        {
            ChartMark mark = Note();
            int beatPos = mark.GetPosition();
            int index = HitPositionTable.ToIndex(beatPos);
            float positive = float.MaxValue;

            ReportJudge(index, positive, Grade.Miss, true);
        }

        protected override void OnRelease()
        {
        }
    }
}
