namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class GiftBagTemplate : IvtrItemTemplate
    {
        public Gender gender;
        public int auto_use;
        public int open_level;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            gender = (Gender)reader.ReadInt32();
            auto_use = reader.ReadInt32();
            open_level = reader.ReadInt32();
        }
    }
}
