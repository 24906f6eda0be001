/*
 * Adds nothing to ActivityTemplate and reads only its fields.
 */
namespace Metadata
{
    [System.Serializable]
    public class DivineTuneActivityTemplate : ActivityTemplate
    {
    }
}
