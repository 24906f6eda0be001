/*
 * Base of the non-dance actions: after the template fields it reads the command string, initiator
 * gender, action type and restriction. Subclasses must call it before reading their own fields.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class BaseNonDanceActionTemplate : Template
    {
        public string command;
        public Gender initiator_gender;
        public ActionType action_type;
        public int action_restrict;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            command = reader.ReadString();
            initiator_gender = (Gender)reader.ReadInt32();
            action_type = (ActionType)reader.ReadInt32();
            action_restrict = reader.ReadInt32();
        }
    }
}
