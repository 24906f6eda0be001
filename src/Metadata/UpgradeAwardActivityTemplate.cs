/*
 * Reads an activity template whose own part is a count-prefixed array of 32-bit level values.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class UpgradeAwardActivityTemplate : ActivityTemplate
    {
        public int[] levels;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            levels = ReadInt32Array(reader);
        }
    }
}
