/*
 * Holds two item bag prompts, stop_action_first then will_use_expand_card, read in that order
 * after the base config.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class ItemBagConfig : Config
    {
        public string stop_action_first;
        public string will_use_expand_card;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            stop_action_first = reader.ReadString();
            will_use_expand_card = reader.ReadString();
        }
    }
}
