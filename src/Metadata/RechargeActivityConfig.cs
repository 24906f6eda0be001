/*
 * Reads a config of two length-prefixed hint strings, one for the first recharge and one for later
 * ones, after the base config's fields.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class RechargeActivityConfig : Config
    {
        public string firstRechargeHint;
        public string notFirstRechargeHint;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            firstRechargeHint = reader.ReadString();
            notFirstRechargeHint = reader.ReadString();
        }
    }
}
