/*
 * Reads a config holding one count-prefixed array of 32-bit item ids, after the base fields.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class ShieldItemConfig : Config
    {
        public int[] item_ids;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            item_ids = ReadInt32Array(reader);
        }
    }
}
