/*
 * Reads a config whose only own field is a 32-bit scene id, after the base fields.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class TutorialConfig : Config
    {
        public int sceneId;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            sceneId = reader.ReadInt32();
        }
    }
}
