namespace Metadata
{
    [System.Serializable]
    public class ShopItemTemplate : Template
    {
    }
}
