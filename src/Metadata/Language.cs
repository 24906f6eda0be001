namespace Metadata
{
    public enum Language
    {
    }
}
