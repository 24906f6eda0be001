/*
 * Describes the main menu with two entry lists, items and itemsOffline, read one after the other
 * after the base config. Each Entry reads a name, a sprite and an int type cast to ItemType
 * without checks.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class MainMenu : Config
    {
        public Entry[] items;
        public Entry[] itemsOffline;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            items = ReadArray<Entry>(reader);
            itemsOffline = ReadArray<Entry>(reader);
        }

        [System.Serializable]
        public class Entry : SerializableMetadata
        {
            public string name;
            public string sprite;
            public ItemType type;

            protected override void _Load(BinaryReader reader)
            {
                name = reader.ReadString();
                sprite = reader.ReadString();
                type = (ItemType)reader.ReadInt32();
            }
        }

        /// <summary>
        /// Values follow declaration order, so Activity is 0 and GameHelper is 18. Inserting a
        /// member would shift every later value read from the data.
        /// </summary>
        public enum ItemType
        {
            Activity,
            Career,
            ErrorFeedback,
            Forum,
            ItemBag,
            Mail,
            Option,
            PersonalInfo,
            Marry,
            Rank,
            Shop,
            Social,
            LineFriend,
            Task,
            VIP,
            Share,
            Club,
            FriendCenter,
            GameHelper
        }
    }
}
