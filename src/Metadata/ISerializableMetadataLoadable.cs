namespace Metadata
{
    using System.IO;

    /// <summary>
    /// Metadata that reads its own fields, in declaration order, from a binary reader positioned
    /// at its data.
    /// </summary>
    public interface ISerializableMetadataLoadable
    {
        void Load(BinaryReader reader);
    }
}
