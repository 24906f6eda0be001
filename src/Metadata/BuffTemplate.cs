/*
 * An item template extended with one int, inc_ratio, read after the item fields.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class BuffTemplate : IvtrItemTemplate
    {
        public int inc_ratio;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            inc_ratio = reader.ReadInt32();
        }
    }
}
