/*
 * Lists fake activities with a shared default duration. After the base config it reads the
 * duration int, then an Infomation array. Each entry holds an id and three date strings (begin,
 * end and show), kept as raw text without parsing.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class FakeActivityConfig : Config
    {
        public int default_activity_duration;
        public Infomation[] fake_activities;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            default_activity_duration = reader.ReadInt32();
            fake_activities = ReadArray<Infomation>(reader);
        }

        [System.Serializable]
        public class Infomation : SerializableMetadata
        {
            public int id;
            public string date_begin;
            public string date_end;
            public string date_show;

            protected override void _Load(BinaryReader reader)
            {
                id = reader.ReadInt32();
                date_begin = reader.ReadString();
                date_end = reader.ReadString();
                date_show = reader.ReadString();
            }
        }
    }
}
