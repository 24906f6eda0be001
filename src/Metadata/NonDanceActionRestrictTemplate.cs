/*
 * Describes a restriction on non-dance actions: a RestrictType read as an int, an array of
 * equipment ids and the text for an invalid case, all read after the base template fields.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class NonDanceActionRestrictTemplate : Template
    {
        public RestrictType restrict_type;
        public int[] equip_id;
        public string invalid_description;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            restrict_type = (RestrictType)reader.ReadInt32();
            equip_id = ReadInt32Array(reader);
            invalid_description = reader.ReadString();
        }
    }
}
