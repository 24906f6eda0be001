namespace Chat
{
    /// <summary>
    /// Named by the declarations in Enums.cs, which read none of its members.
    /// </summary>
    public class ReceivedItem
    {
    }
}
