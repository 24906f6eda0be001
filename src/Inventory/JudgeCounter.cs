using App;
using App.Avatars;
using LANRAREL;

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
            // The hit goes to the server by its cue, as the star rounds' hits do; a local round sends nothing.
            if (!ChartSession.GetInstance().IsLocal())
            {
                KeyRhythm keyRhythm = new KeyRhythm();
                keyRhythm.keygroup.Add((byte)grade);
                CommandSender.Send(keyRhythm);
            }
        }
    }
}
