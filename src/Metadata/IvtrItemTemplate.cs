namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class IvtrItemTemplate : Template
    {
        public string name;
        public ItemType element_type;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            name = reader.ReadString();
            element_type = (ItemType)reader.ReadInt32();
        }
    }
}
