/*
 * Reads a recharge hint config: after the base fields, one string, then a count-prefixed string
 * array, then a 32-bit activity id.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class RechargeHintConfig : Config
    {
        public string first_recharge_hint;
        public string[] not_first_hint;
        public int not_first_hint_activity_id;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            first_recharge_hint = reader.ReadString();
            // A count of zero gives an empty array, not null.
            not_first_hint = ReadStringArray(reader);
            not_first_hint_activity_id = reader.ReadInt32();
        }
    }
}
