/*
 * Holds two marriage texts, the couple success message and then the wedding blessing notice, read
 * after the base config.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class MarryConfig : Config
    {
        public string succeseBeCouple;
        public string wedBlessNotify;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            succeseBeCouple = reader.ReadString();
            wedBlessNotify = reader.ReadString();
        }
    }
}
