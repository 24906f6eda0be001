/*
 * Holds one chat text, the horn purchase message, read after the base config.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class ChatString : Config
    {
        public string buyHornMsg;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            buyHornMsg = reader.ReadString();
        }
    }
}
