/*
 * Reads an activity template holding a count-prefixed array of stages, each stage made of two
 * award configs.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class StartServerActivityTemplate : ActivityTemplate
    {
        public Stage[] stages;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            stages = ReadArray<Stage>(reader);
        }

        [System.Serializable]
        public class Stage : SerializableMetadata
        {
            public ActivityAwardConfig normalAward;
            public ActivityAwardConfig eliteAward;

            protected override void _Load(BinaryReader reader)
            {
                // The two awards sit back to back with no count, the normal one first; swapping
                // these reads would swap the awards.
                normalAward = Read<ActivityAwardConfig>(reader);
                eliteAward = Read<ActivityAwardConfig>(reader);
            }
        }
    }
}
