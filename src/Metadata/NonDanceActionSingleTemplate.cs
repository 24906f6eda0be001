/*
 * Fills one non-dance action template from the metadata binary stream: after the base template's
 * fields come twenty length-prefixed strings and one 32-bit float, read in exactly the order the
 * fields are declared. Nothing in the stream labels a field, so the data must keep this same
 * order.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class NonDanceActionSingleTemplate : BaseNonDanceActionTemplate
    {
        public string icon_path;
        public string prepare_action_boy;
        public string stand_action_boy;
        public string move_action_boy;
        public string end_action_boy;
        public string prepare_action_girl;
        public string stand_action_girl;
        public string move_action_girl;
        public string end_action_girl;
        public string prepare_gfx_boy;
        public string stand_gfx_boy;
        public string move_gfx_boy;
        public string end_gfx_boy;
        public string prepare_gfx_girl;
        public string stand_gfx_girl;
        public string move_gfx_girl;
        public string end_gfx_girl;
        public string gfx_path;
        public string prepare_face_expression;
        public string end_face_expression;
        public float move_speed;

        protected override void _Load(BinaryReader reader)
        {
            // The base part comes first in the stream; reading the own fields before it would
            // shift every value that follows.
            base._Load(reader);
            icon_path = reader.ReadString();
            // Animation names come as two sets of four, boy then girl, each in prepare, stand,
            // move, end order; the effect names below use the same layout.
            prepare_action_boy = reader.ReadString();
            stand_action_boy = reader.ReadString();
            move_action_boy = reader.ReadString();
            end_action_boy = reader.ReadString();
            prepare_action_girl = reader.ReadString();
            stand_action_girl = reader.ReadString();
            move_action_girl = reader.ReadString();
            end_action_girl = reader.ReadString();
            prepare_gfx_boy = reader.ReadString();
            stand_gfx_boy = reader.ReadString();
            move_gfx_boy = reader.ReadString();
            end_gfx_boy = reader.ReadString();
            prepare_gfx_girl = reader.ReadString();
            stand_gfx_girl = reader.ReadString();
            move_gfx_girl = reader.ReadString();
            end_gfx_girl = reader.ReadString();
            gfx_path = reader.ReadString();
            prepare_face_expression = reader.ReadString();
            end_face_expression = reader.ReadString();
            // This is the only non-string field: four bytes, last in the record. A stream that
            // ends early throws EndOfStreamException here or at an earlier read.
            move_speed = reader.ReadSingle();
        }
    }
}
