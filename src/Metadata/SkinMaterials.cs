/*
 * Reads a config holding a count-prefixed array of SkinMaterial records, each read by its own
 * _Load.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class SkinMaterials : Config
    {
        public SkinMaterial[] skinmaterials;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            skinmaterials = ReadArray<SkinMaterial>(reader);
        }
    }
}
