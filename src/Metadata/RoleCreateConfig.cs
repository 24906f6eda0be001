/*
 * Reads the role creation patterns: a 32-bit count, then each pattern as six 32-bit integers in
 * this order: gender, head, face, upper, lower, foot.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class RoleCreateConfig : Config
    {
        public RoleCreatePattern[] patterns;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            patterns = ReadArray<RoleCreatePattern>(reader);
        }

        [System.Serializable]
        public class RoleCreatePattern : SerializableMetadata
        {
            public Gender gender;
            public int head;
            public int face;
            public int upper;
            public int lower;
            public int foot;

            protected override void _Load(BinaryReader reader)
            {
                // The cast does not check the value, so a number that names no Gender member is
                // kept as it is.
                gender = (Gender)reader.ReadInt32();
                head = reader.ReadInt32();
                face = reader.ReadInt32();
                upper = reader.ReadInt32();
                lower = reader.ReadInt32();
                foot = reader.ReadInt32();
            }
        }
    }
}
