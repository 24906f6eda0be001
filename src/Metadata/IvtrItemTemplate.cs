namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class IvtrItemTemplate : Template
    {
        public string name;
        public ItemType element_type;
        /// <summary>
        /// The bag's tab (sub_category0, 0 none) and the sub-category inside it.
        /// </summary>
        public int sub_category0;
        public int sub_category1;
        public bool can_sell;
        /// <summary>
        /// Whether a stack is used several at once, through the count dialog.
        /// </summary>
        public bool allow_batch_use;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            name = reader.ReadString();
            element_type = (ItemType)reader.ReadInt32();
            sub_category0 = reader.ReadInt32();
            sub_category1 = reader.ReadInt32();
            can_sell = reader.ReadBoolean();
            allow_batch_use = reader.ReadBoolean();
        }
    }
}
