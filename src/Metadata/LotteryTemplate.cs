/*
 * An item template that adds a string array of element icons, read after the item fields.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class LotteryTemplate : IvtrItemTemplate
    {
        public string[] element_icons;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            element_icons = ReadStringArray(reader);
        }
    }
}
