/*
 * Gives every metadata type one way to read itself from a BinaryReader. Callers use Load, which
 * runs the overridable _Load. Subclasses build their fields with the static helpers, which create
 * each nested object with its parameterless constructor and let it load itself from the reader's
 * current position.
 */
namespace Metadata
{
    using System.IO;

    /// <summary>
    /// Base of configs, templates and their records. Each subclass reads its base part first and
    /// then its own fields in declaration order; records and arrays are a 32-bit count followed by
    /// the elements.
    /// </summary>
    [System.Serializable]
    public class SerializableMetadata : ISerializableMetadataLoadable
    {
        public void Load(BinaryReader reader)
        {
            _Load(reader);
        }

        protected virtual void _Load(BinaryReader reader)
        {
        }

        protected static T Read<T>(BinaryReader reader) where T : ISerializableMetadataLoadable, new()
        {
            // A nested object carries no count or tag: exactly one is read at the point where the
            // caller asks for it.
            T item = new T();
            item.Load(reader);
            return item;
        }

        protected static T[] ReadArray<T>(BinaryReader reader) where T : ISerializableMetadataLoadable, new()
        {
            // A zero count gives an empty array. A negative count throws OverflowException when
            // the array is created, before any element is read.
            T[] items = new T[reader.ReadInt32()];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = Read<T>(reader);
            }
            return items;
        }

        protected static int[] ReadInt32Array(BinaryReader reader)
        {
            int[] items = new int[reader.ReadInt32()];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = reader.ReadInt32();
            }
            return items;
        }

        protected static float[] ReadSingleArray(BinaryReader reader)
        {
            float[] items = new float[reader.ReadInt32()];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = reader.ReadSingle();
            }
            return items;
        }

        protected static string[] ReadStringArray(BinaryReader reader)
        {
            string[] items = new string[reader.ReadInt32()];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = reader.ReadString();
            }
            return items;
        }
    }
}
