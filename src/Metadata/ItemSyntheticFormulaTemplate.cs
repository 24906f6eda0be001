namespace Metadata
{
    [System.Serializable]
    public class ItemSyntheticFormulaTemplate : Template
    {
    }
}
