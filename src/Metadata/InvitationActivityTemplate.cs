/*
 * Adds no fields and loads only the ActivityTemplate data.
 */
namespace Metadata
{
    [System.Serializable]
    public class InvitationActivityTemplate : ActivityTemplate
    {
    }
}
