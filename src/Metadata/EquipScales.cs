/*
 * Holds the list of EquipScale entries, read as one array after the base config.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class EquipScales : Config
    {
        public EquipScale[] scales;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            scales = ReadArray<EquipScale>(reader);
        }
    }
}
