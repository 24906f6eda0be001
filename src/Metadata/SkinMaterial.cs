/*
 * Reads one skin material record: a 32-bit type, then one string. It has no base fields, because
 * SerializableMetadata reads nothing.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class SkinMaterial : SerializableMetadata
    {
        public int type;
        public string reg;

        protected override void _Load(BinaryReader reader)
        {
            type = reader.ReadInt32();
            reg = reader.ReadString();
        }
    }
}
