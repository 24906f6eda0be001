/*
 * Adds nothing to ActivityTemplate and loads exactly its fields.
 */
namespace Metadata
{
    [System.Serializable]
    public class CompensateActivityTemplate : ActivityTemplate
    {
    }
}
