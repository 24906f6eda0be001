using App;

namespace Inventory
{
    class JudgeCounter
    {
        readonly int[] _counts = new int[6];

        public void Judge(float delta)
        {
            Offset grade = MBVosPanel.GetVosGrade(delta);
            JudgeType type = MBVosPanel.GetJudgeType(grade);
            // Each JudgeType value must fall within 0..5 to index _counts.
            _counts[(int)type]++;
            MBVosJudge.Play(type);
        }
    }
}
