namespace Metadata
{
    /// <summary>
    /// 0 is a note with no group: the note visuals test for 0 apart from the star groups.
    /// </summary>
    public enum DynamicNoteGroup
    {
        Star = 1,
        StarGolden
    }
}
