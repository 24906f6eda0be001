/*
 * Reads a cumulative value award activity. After the base activity fields come four 32-bit values:
 * a value type, a step, an award count per step and a period in seconds. Then comes one award
 * config with no count.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class ValueAwardCumulativeActivityTemplate : ActivityTemplate
    {
        public AccumulateValueActivityTemplate.ValueType value_type;
        public int value_step;
        public int award_count_per_step;
        public int dailyPeriodInSecond;
        public ActivityAwardConfig conf;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            // The enum cast keeps any number, including one that names no ValueType member.
            value_type = (AccumulateValueActivityTemplate.ValueType)reader.ReadInt32();
            value_step = reader.ReadInt32();
            award_count_per_step = reader.ReadInt32();
            dailyPeriodInSecond = reader.ReadInt32();
            conf = Read<ActivityAwardConfig>(reader);
        }
    }
}
