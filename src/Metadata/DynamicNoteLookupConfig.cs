/*
 * Maps each game mode to a dynamic note template id. items is an array of ModeEntry records, and
 * each record is read as two ints, the mode and then the template id, with no base fields.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class DynamicNoteLookupConfig : Config
    {
        public ModeEntry[] items;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            items = ReadArray<ModeEntry>(reader);
        }

        [System.Serializable]
        public class ModeEntry : SerializableMetadata
        {
            public int game_mode;
            public int id_dynamic_note_template;

            protected override void _Load(BinaryReader reader)
            {
                game_mode = reader.ReadInt32();
                id_dynamic_note_template = reader.ReadInt32();
            }
        }
    }
}
