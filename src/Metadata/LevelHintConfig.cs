/*
 * Holds hints tied to levels. hints is an array of LevelHint records, each an int level followed
 * by its hint string. The code keeps them in data order and does not sort them or check for
 * duplicates.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class LevelHintConfig : Config
    {
        public LevelHint[] hints;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            hints = ReadArray<LevelHint>(reader);
        }

        [System.Serializable]
        public class LevelHint : SerializableMetadata
        {
            public int level;
            public string hint;

            protected override void _Load(BinaryReader reader)
            {
                level = reader.ReadInt32();
                hint = reader.ReadString();
            }
        }
    }
}
