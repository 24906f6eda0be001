/*
 * Adds no fields, so it loads only the ActivityTemplate data.
 */
namespace Metadata
{
    [System.Serializable]
    public class DailySignActivityTemplate : ActivityTemplate
    {
    }
}
