/*
 * Adds no fields to Config and loads only the base config data.
 */
namespace Metadata
{
    [System.Serializable]
    public class DefaultEquipConfig : Config
    {
    }
}
