/*
 * An activity template with no added fields, so it loads exactly as its base does.
 */
namespace Metadata
{
    [System.Serializable]
    public class RankingListActivityTemplate : ActivityTemplate
    {
    }
}
