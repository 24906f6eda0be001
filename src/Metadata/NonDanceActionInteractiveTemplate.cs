/*
 * Extends the base non-dance action with a second participant: acceptor gender, a room action
 * type, a horn type, and four stage actions each for initiator and acceptor. _Load reads the base
 * fields first, then three ints and eight strings. The initiator's prepare, stand, move and end
 * strings come before the acceptor's, so the data must follow that order.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class NonDanceActionInteractiveTemplate : BaseNonDanceActionTemplate
    {
        public Gender acceptor_gender;
        public int room_action_type;
        public InteractiveNonDanceHornType hornType;
        public string prepare_action_initiator;
        public string stand_action_initiator;
        public string move_action_initiator;
        public string end_action_initiator;
        public string prepare_action_acceptor;
        public string stand_action_acceptor;
        public string move_action_acceptor;
        public string end_action_acceptor;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            acceptor_gender = (Gender)reader.ReadInt32();
            room_action_type = reader.ReadInt32();
            hornType = (InteractiveNonDanceHornType)reader.ReadInt32();
            prepare_action_initiator = reader.ReadString();
            stand_action_initiator = reader.ReadString();
            move_action_initiator = reader.ReadString();
            end_action_initiator = reader.ReadString();
            prepare_action_acceptor = reader.ReadString();
            stand_action_acceptor = reader.ReadString();
            move_action_acceptor = reader.ReadString();
            end_action_acceptor = reader.ReadString();
        }
    }
}
