namespace Metadata
{
    using System.IO;

    /// <summary>
    /// A crafting formula: the item it makes (item_id), the materials it uses up, one of each
    /// template id, and the game coins it costs.
    /// </summary>
    [System.Serializable]
    public class ItemSyntheticFormulaTemplate : Template
    {
        public int item_id;
        public int[] materials;
        public int money;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            item_id = reader.ReadInt32();
            materials = ReadInt32Array(reader);
            money = reader.ReadInt32();
        }
    }
}
