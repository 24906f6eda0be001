/*
 * One scale entry: an int type followed by three floats, which C# evaluates left to right as the
 * x, y and z of a Unity Vector3.
 */
namespace Metadata
{
    using System.IO;
    using UnityEngine;

    [System.Serializable]
    public class EquipScale : SerializableMetadata
    {
        public int type;
        public Vector3 scale;

        protected override void _Load(BinaryReader reader)
        {
            type = reader.ReadInt32();
            scale = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
        }
    }
}
