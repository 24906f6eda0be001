/*
 * Reads a config holding one item id, as a 32-bit integer, and one length-prefixed hint string,
 * after the base config's fields.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class PersonalInfoString : Config
    {
        public int modifyNameCardItemId;
        public string textNoLoverHint;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            modifyNameCardItemId = reader.ReadInt32();
            textNoLoverHint = reader.ReadString();
        }
    }
}
