/*
 * A template with no fields of its own; loading reads only its base part.
 */
namespace Metadata
{
    [System.Serializable]
    public class PlayerGuideTemplate : Template
    {
    }
}
