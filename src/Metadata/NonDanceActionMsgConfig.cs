/*
 * Holds five non-dance action error texts: downloading, in mall, no selected player, stop other
 * action and wrong gender. They are read as strings in declaration order after the base config
 * fields.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class NonDanceActionMsgConfig : Config
    {
        public string error_downloading;
        public string error_in_mall;
        public string error_no_selected_player;
        public string error_stop_other_action;
        public string error_wrong_gender;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            error_downloading = reader.ReadString();
            error_in_mall = reader.ReadString();
            error_no_selected_player = reader.ReadString();
            error_stop_other_action = reader.ReadString();
            error_wrong_gender = reader.ReadString();
        }
    }
}
