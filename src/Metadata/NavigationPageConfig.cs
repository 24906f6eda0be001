/*
 * Holds one flag, IsTopButtonOpen, read as a boolean after the base config.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class NavigationPageConfig : Config
    {
        public bool IsTopButtonOpen;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            IsTopButtonOpen = reader.ReadBoolean();
        }
    }
}
