namespace Metadata
{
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
    }
}
