/*
 * Describes one grading test: which result value to take, how to combine it, the comparison and
 * the double threshold para1. The three enums are read as ints in that order before para1, and
 * _Load does not call base._Load.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class ChapterGradeCondition : SerializableMetadata
    {
        public DataType data_type;
        public DataFilter data_filter;
        public Condition condition;
        public double para1;

        protected override void _Load(BinaryReader reader)
        {
            data_type = (DataType)reader.ReadInt32();
            data_filter = (DataFilter)reader.ReadInt32();
            condition = (Condition)reader.ReadInt32();
            para1 = reader.ReadDouble();
        }

        public enum DataType
        {
            Score,
            Accuracy,
            ComboNum,
            PerfectNum,
            CoolNum,
            GoodNum,
            MissNum
        }

        public enum DataFilter
        {
            Single,
            Lowest,
            Highest,
            Average,
            AddUp
        }

        public enum Condition
        {
            /// <summary>
            /// Enum values follow declaration order, so in the data Equal is 0 and LessEqual is 4.
            /// </summary>
            Equal,
            Large,
            LargeEqual,
            Less,
            LessEqual
        }
    }
}
