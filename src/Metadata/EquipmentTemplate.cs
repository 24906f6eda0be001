/*
 * An item template that adds the equip location, one int read after the item fields.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class EquipmentTemplate : IvtrItemTemplate
    {
        public int equip_location;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            equip_location = reader.ReadInt32();
        }
    }
}
