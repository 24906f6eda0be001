/*
 * Adds no fields and loads exactly what ActivityTemplate loads.
 */
namespace Metadata
{
    [System.Serializable]
    public class GiftCardActivityTemplate : ActivityTemplate
    {
    }
}
