/*
 * Describes a dynamic note template: a score addition, trigger probabilities and weighted note
 * groups. After the base template fields it reads an int, one nested TriggerInfo and an array of
 * NoteGroupInfo. The nested records do not call base._Load and start directly with their own data.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class DynamicNoteTemplate : Template
    {
        public int score_addition;
        public TriggerInfo trigger_info;
        public NoteGroupInfo[] note_groups;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            score_addition = reader.ReadInt32();
            trigger_info = Read<TriggerInfo>(reader);
            note_groups = ReadArray<NoteGroupInfo>(reader);
        }

        [System.Serializable]
        public class TriggerInfo : SerializableMetadata
        {
            public float[] properbilities;

            protected override void _Load(BinaryReader reader)
            {
                properbilities = ReadSingleArray(reader);
            }
        }

        [System.Serializable]
        public class NoteGroupInfo : SerializableMetadata
        {
            public float properbility;
            public DynamicNoteGroup group;

            protected override void _Load(BinaryReader reader)
            {
                properbility = reader.ReadSingle();
                // The group arrives as an int cast to DynamicNoteGroup without range checks.
                group = (DynamicNoteGroup)reader.ReadInt32();
            }
        }
    }
}
