namespace Metadata
{
    public enum Difficulty
    {
    }
}
