namespace Metadata
{
    /// <summary>
    /// Male is 0: the effect lookup takes a gender of 0 as male, and chat casts the server's
    /// gender bytes to this type.
    /// </summary>
    public enum Gender
    {
        Male,
        Female,
        Both
    }
}
