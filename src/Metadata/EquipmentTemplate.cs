namespace Metadata
{
    [System.Serializable]
    public class EquipmentTemplate : IvtrItemTemplate
    {
    }
}
