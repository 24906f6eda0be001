namespace Metadata
{
    using System.IO;

    /// <summary>
    /// A judge window: how early (left) and how late (right) a hit still counts, in seconds; when
    /// isDependOnBpm is set the window is scaled with the song's note scale.
    /// </summary>
    [System.Serializable]
    public class JudgeSection : SerializableMetadata
    {
        public float left;
        public float right;
        public bool isDependOnBpm;

        protected override void _Load(BinaryReader reader)
        {
            left = reader.ReadSingle();
            right = reader.ReadSingle();
            isDependOnBpm = reader.ReadBoolean();
        }
    }
}
