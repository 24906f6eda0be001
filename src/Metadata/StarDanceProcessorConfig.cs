/*
 * Reads a config of two 32-bit floats, the long-note audio fade-out time and the note base scale,
 * followed by a count-prefixed array of JudgeSection records.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class StarDanceProcessorConfig : Config
    {
        public float LongNoteAudioFadeOutTime;
        public float NoteBaseScale;
        public JudgeSection[] JudgeSections;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            LongNoteAudioFadeOutTime = reader.ReadSingle();
            NoteBaseScale = reader.ReadSingle();
            JudgeSections = ReadArray<JudgeSection>(reader);
        }
    }
}
