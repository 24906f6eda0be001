/*
 * Item group for note marks. It reads the marks from a stream, gives each a scroll speed from the
 * chart's scenario steps and walks them against a clock-based lookahead. It also registers the
 * current mark with StarDanceProcessor each time the group steps.
 */
using System.Collections.Generic;
using System.IO;
using App;

namespace Inventory
{
    internal class MarkTrack : ItemGroup
    {
        public MarkTrack() : base()
        {
        }

        public override ChartMark CreateItem()
        {
            return new Mark();
        }

        /// <summary>
        /// Count-prefixed list of marks, each its position (the version argument added to it) and
        /// its note data.
        /// </summary>
        public override void Read(BinaryReader reader, int version)
        {
            // A zero or negative count reads nothing. Each mark is tied to this group and
            // positioned before its own data is loaded.
            int num = reader.ReadInt32();
            for (int i = 0; i < num; i++)
            {
                Mark mark = new Mark();
                mark.SetGroup(this);
                (mark as ChartMark).SetPosition(reader.ReadInt32() + version);
                mark.Load(reader);
                children.Add(mark);
            }
        }

        public override void Relayout()
        {
            GameClock current_info = GameClock.GetInstance();
            int position = current_info.DeltaTime;
            StarDanceProcessor processor = StarDanceProcessor.GetInstance();
            int num = processor.BaseCombo();
            int i = base.GetIndex();
            int count = base.GetChildren().Count;
            while (i < count)
            {
                Mark mark = base.GetChildren()[i] as Mark;
                // Lookahead = now + BaseCombo × speed. Example: clock 1000, BaseCombo 400 and
                // speed 1.5 give 1600, so a mark in state 0 at 1700 ends the walk; marks in other
                // states never stop it.
                float fall_position = position + num * mark.GetSpeed();
                bool flag = (int)mark.GetState() == 0 && (mark as ChartMark).GetPosition() > fall_position;
                if (flag)
                {
                    break;
                }
                mark.GetPosition();
                i++;
            }
        }

        protected override void OnStep()
        {
            Mark mark = base.Current() as Mark;
            // Null or non-Mark current items are ignored.
            bool flag = mark != null;
            if (flag)
            {
                StarDanceProcessor processor = StarDanceProcessor.GetInstance();
                processor.RegisterMark(mark);
            }
        }

        public void ApplySpeeds()
        {
            ChartConfig config = ChartConfig.current;
            ChartConfig.ScenarioStep[] array = config.GetSteps();
            float num = 1f;
            int num2 = 0;
            // Every child must be a Mark, or the foreach cast throws. The step pointer never moves
            // back, so marks and steps must be in ascending order. Example: with steps at 0 (speed
            // 1.5) and 2000 (speed 2), a mark at 500 gets 1.5 and one at 2000 gets 2. Marks before
            // the first step keep 1.
            foreach (Mark mark in (IEnumerable<ChartMark>)this)
            {
                bool flag = num2 < array.Length;
                ChartConfig.ScenarioStep step;
                if (flag)
                {
                    step = array[num2];
                }
                else
                {
                    step = null;
                }
                // Consumes every step the mark has reached, so the last of them gives its speed.
                while (step != null && (mark as ChartMark).GetPosition() >= step.GetIndex())
                {
                    num = step.scrollSpeed;
                    num2++;
                    step = num2 < array.Length ? array[num2] : null;
                }
                mark.SetSpeed(num);
            }
        }
    }
}
