namespace Metadata
{
    using System.IO;

    /// <summary>
    /// Where the player's photos go: the address the photo upload posts to.
    /// </summary>
    [System.Serializable]
    public class PhotoConfig : Config
    {
        public string uploadUrl;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            uploadUrl = reader.ReadString();
        }
    }
}
