namespace Metadata
{
    /// <summary>
    /// A step of the player guide.
    /// </summary>
    [System.Serializable]
    public class PlayerGuideStep : SerializableMetadata
    {
        /// <summary>
        /// A list entry that a guide step makes glitter.
        /// </summary>
        [System.Serializable]
        public class ListItemGlitter : SerializableMetadata
        {
            /// <summary>
            /// How the entry is found: by the id of the row's first element (Pos) or by an item id
            /// in any slot of the row (Id).
            /// </summary>
            public enum SeachType
            {
                Pos,
                Id
            }
        }
    }
}
