/*
 * Holds the visuals of each game mode; each is a Visual record of name, cover and sprite strings.
 * After the base config, _Load reads fourteen Visual records in declaration order, from star
 * through starNormalRandomQuestion. The data must list them in that order, because each record is
 * positional and a missing one would shift every later mode onto the wrong field.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class ModeVisualConfig : Config
    {
        public Visual star;
        public Visual vos;
        public Visual starLovers;
        public Visual starTeam;
        public Visual starBubble;
        public Visual starBubbleLovers;
        public Visual starBubbleTeam;
        public Visual starTouch;
        public Visual starTouchLovers;
        public Visual starNormalRandom;
        public Visual starNormalRandomLover;
        public Visual starQuestion;
        public Visual starTouchQuestion;
        public Visual starNormalRandomQuestion;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            star = Read<Visual>(reader);
            vos = Read<Visual>(reader);
            starLovers = Read<Visual>(reader);
            starTeam = Read<Visual>(reader);
            starBubble = Read<Visual>(reader);
            starBubbleLovers = Read<Visual>(reader);
            starBubbleTeam = Read<Visual>(reader);
            starTouch = Read<Visual>(reader);
            starTouchLovers = Read<Visual>(reader);
            starNormalRandom = Read<Visual>(reader);
            starNormalRandomLover = Read<Visual>(reader);
            starQuestion = Read<Visual>(reader);
            starTouchQuestion = Read<Visual>(reader);
            starNormalRandomQuestion = Read<Visual>(reader);
        }

        [System.Serializable]
        public class Visual : SerializableMetadata
        {
            public string name;
            public string cover;
            public string sprite;

            /// <summary>
            /// Visual does not call base._Load, so each record is exactly three strings in the
            /// order name, cover, sprite. Adding a string here would misalign all fourteen records.
            /// </summary>
            protected override void _Load(BinaryReader reader)
            {
                name = reader.ReadString();
                cover = reader.ReadString();
                sprite = reader.ReadString();
            }
        }
    }
}
