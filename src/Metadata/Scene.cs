namespace Metadata
{
    /// <summary>
    /// A dance scene: its id names the play room level that is joined for it.
    /// </summary>
    [System.Serializable]
    public class Scene : Template
    {
    }
}
