namespace Inventory
{
    /// <summary>
    /// The kind of a chart's group. Its value is the index of the group's layer in the chart file,
    /// as TrackLayers reads them: g holds ListGroups, h MarkTracks, i TreeGroups, j TrackGroups and
    /// Score the key lanes of the key mode.
    /// </summary>
    public enum ItemKind
    {
        g,
        h,
        i,
        j,
        Score
    }
}
