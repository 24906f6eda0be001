/*
 * Reads an activity template whose only own field is a 32-bit stage id, which follows the base
 * activity fields.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class SceneAwardActivityTemplate : ActivityTemplate
    {
        public int stage_id;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            stage_id = reader.ReadInt32();
        }
    }
}
