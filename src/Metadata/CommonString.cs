namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class CommonString : Config
    {
        public string switch_to_offline;
        public string weak_network;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            switch_to_offline = reader.ReadString();
            weak_network = reader.ReadString();
        }
    }
}
