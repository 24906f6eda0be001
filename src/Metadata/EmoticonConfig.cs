/*
 * Holds the emoticon voice links, read as one VoiceLink array after the base config.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class EmoticonConfig : Config
    {
        public VoiceLink[] voices;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            voices = ReadArray<VoiceLink>(reader);
        }
    }
}
