/*
 * Adds nothing, so it reads only the ActivityTemplate fields.
 */
namespace Metadata
{
    [System.Serializable]
    public class HappPartyActivityTemplate : ActivityTemplate
    {
    }
}
