namespace Metadata
{
    using System.IO;

    /// <summary>
    /// An activity over a value the player accumulates (charged or consumed, overall or daily),
    /// with its tiers: the totals to reach, in rising order.
    /// </summary>
    [System.Serializable]
    public class AccumulateValueActivityTemplate : ActivityTemplate
    {
        public enum ValueType
        {
            Charge,
            Consume,
            DailyCharge,
            DailyConsume
        }

        public ValueType value_type;
        public int[] values;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            value_type = (ValueType)reader.ReadInt32();
            values = ReadInt32Array(reader);
        }
    }
}
