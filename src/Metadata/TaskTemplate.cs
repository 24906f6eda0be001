/*
 * A template with no fields of its own; it loads just as its base does.
 */
namespace Metadata
{
    [System.Serializable]
    public class TaskTemplate : Template
    {
    }
}
