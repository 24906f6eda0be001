namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class GiftBagTemplate : IvtrItemTemplate
    {
        public Gender gender;
        public int auto_use;
        public int open_level;
        /// <summary>
        /// The template ids of the gifts the bag holds: all of them for an ordinary bag, one drawn
        /// for a random one, the one chosen (by its index) for a select one.
        /// </summary>
        public int[] items;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            gender = (Gender)reader.ReadInt32();
            auto_use = reader.ReadInt32();
            open_level = reader.ReadInt32();
            items = ReadInt32Array(reader);
        }
    }
}
