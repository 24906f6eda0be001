namespace Metadata
{
    /// <summary>
    /// Which items a list shows: Available keeps the items that are not out of date, as the bag
    /// hides expired items.
    /// </summary>
    public enum SortRule
    {
        Available
    }
}
