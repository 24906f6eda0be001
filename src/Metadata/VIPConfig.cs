/*
 * Reads a config with one flag, stored as a single byte; any nonzero byte reads as true.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class VIPConfig : Config
    {
        public bool open_vip_system;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            open_vip_system = reader.ReadBoolean();
        }
    }
}
