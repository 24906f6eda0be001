namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class CommonString : Config
    {
        public string switch_to_offline;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            switch_to_offline = reader.ReadString();
        }
    }
}
