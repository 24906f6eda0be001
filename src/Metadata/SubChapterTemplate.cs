/*
 * Reads a sub-chapter template whose grades are nested arrays: a count of grades, then for each
 * grade its own count of conditions followed by those conditions.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class SubChapterTemplate : Template
    {
        public Grade[] grades;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            grades = ReadArray<Grade>(reader);
        }

        [System.Serializable]
        public class Grade : SerializableMetadata
        {
            public ChapterGradeCondition[] conditions;

            protected override void _Load(BinaryReader reader)
            {
                // For example, the counts 2, then 1 followed by one condition, then 0, give two
                // grades, the second with an empty condition array.
                conditions = ReadArray<ChapterGradeCondition>(reader);
            }
        }

        public enum BadgeType
        {
        }
    }
}
