/*
 * Holds mail texts and limits: three strings, then the int maximum counts of system and user mail,
 * read in that order after the base config. Moving the ints before the strings would misread the
 * data.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class MailString : Config
    {
        public string giveGiftTitle_Shop;
        public string notifyNewItem;
        public string notifySelfMailBoxFull;
        public int numSystemMailCountMax;
        public int numUserMailCountMax;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            giveGiftTitle_Shop = reader.ReadString();
            notifyNewItem = reader.ReadString();
            notifySelfMailBoxFull = reader.ReadString();
            numSystemMailCountMax = reader.ReadInt32();
            numUserMailCountMax = reader.ReadInt32();
        }
    }
}
