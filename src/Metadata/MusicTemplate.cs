namespace Metadata
{
    using System.IO;

    /// <summary>
    /// A song a room plays, under its music id: its name and its difficulty (a level from 0 to 6).
    /// </summary>
    [System.Serializable]
    public class MusicTemplate : Template
    {
        public string name;
        public int difficulty;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            name = reader.ReadString();
            difficulty = reader.ReadInt32();
        }
    }
}
