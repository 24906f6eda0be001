namespace Metadata
{
    [System.Serializable]
    public class ActivityAwardConfig : SerializableMetadata
    {
    }
}
