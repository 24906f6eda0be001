/*
 * Holds the chat channel prefix strings, from bighorn to you. _Load reads the base config fields
 * and then eleven strings in alphabetical field order. The data must list them in exactly this
 * order, because one skipped or added string would shift every later prefix.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class ChatPrefixConfig : Config
    {
        public string bighorn;
        public string broadcast;
        public string club;
        public string current;
        public string luxuryhorn;
        public string smallhorn;
        public string speak;
        public string system;
        public string to;
        public string whisper;
        public string you;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            bighorn = reader.ReadString();
            broadcast = reader.ReadString();
            club = reader.ReadString();
            current = reader.ReadString();
            luxuryhorn = reader.ReadString();
            smallhorn = reader.ReadString();
            speak = reader.ReadString();
            system = reader.ReadString();
            to = reader.ReadString();
            whisper = reader.ReadString();
            you = reader.ReadString();
        }
    }
}
