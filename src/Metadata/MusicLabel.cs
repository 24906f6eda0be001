namespace Metadata
{
    public enum MusicLabel
    {
    }
}
