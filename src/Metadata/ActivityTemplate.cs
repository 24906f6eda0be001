/*
 * Shared activity template: the base template fields load first, then name, the visibility flag,
 * priority and the reward hint, in a fixed order the data must follow.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class ActivityTemplate : Template
    {
        public string name;
        public bool is_visible;
        public int priority;
        public string reward_hint;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            name = reader.ReadString();
            is_visible = reader.ReadBoolean();
            priority = reader.ReadInt32();
            reward_hint = reader.ReadString();
        }
    }
}
