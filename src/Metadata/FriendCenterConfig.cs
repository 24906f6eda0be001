/*
 * Holds two friend center texts, meetDoing then meetActivityDoing, read after the base config
 * fields.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class FriendCenterConfig : Config
    {
        public string meetDoing;
        public string meetActivityDoing;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            meetDoing = reader.ReadString();
            meetActivityDoing = reader.ReadString();
        }
    }
}
