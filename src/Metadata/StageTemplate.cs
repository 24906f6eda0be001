/*
 * Reads a stage template: its base fields, then a count-prefixed array of chapter templates,
 * loaded one after another.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class StageTemplate : Template
    {
        public ChapterTemplate[] chapters;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            chapters = ReadArray<ChapterTemplate>(reader);
        }
    }
}
