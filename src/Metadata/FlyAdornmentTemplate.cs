/*
 * An item template for fly adornments: the equip location, a mesh-only flag stored as an int, and
 * separate fly actions for male and female. Each FlyActions record holds three ints, a stand id
 * and the two link ids between normal and fly, read without base fields. The male record is read
 * before the female one.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class FlyAdornmentTemplate : IvtrItemTemplate
    {
        public int equip_location;
        public int is_only_mesh;
        public FlyActions maleFlyActions;
        public FlyActions femaleFlyActions;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            equip_location = reader.ReadInt32();
            is_only_mesh = reader.ReadInt32();
            maleFlyActions = Read<FlyActions>(reader);
            femaleFlyActions = Read<FlyActions>(reader);
        }

        [System.Serializable]
        public class FlyActions : SerializableMetadata
        {
            public int standId;
            public int normalToFlyLinkId;
            public int flyToNormalLinkId;

            protected override void _Load(BinaryReader reader)
            {
                standId = reader.ReadInt32();
                normalToFlyLinkId = reader.ReadInt32();
                flyToNormalLinkId = reader.ReadInt32();
            }
        }
    }
}
