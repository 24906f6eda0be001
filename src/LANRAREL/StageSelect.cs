/*
 * Carries a stage choice as command 3508: a signed-byte flag for a multi-player stage and the
 * stage id. marshal writes them and unmarshal reads them back in the same order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: choose the stage to play, and whether it is a multi-player stage (1) or not (0).
    /// </summary>
    public class StageSelect : Command
    {
        public const int COMMAND_TYPE = 3508;
        public sbyte isMultiStage;
        public int stageid;
        public StageSelect() : base(3508)
        {
            isMultiStage = 0;
            stageid = 0;
        }

        public override object Clone()
        {
            return new StageSelect {
                isMultiStage = (sbyte)isMultiStage, stageid = (int)stageid
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            // The flag goes first because the receiver reads the sbyte before the int; swapping
            // these two lines breaks decoding at the other end.
            os.marshal(isMultiStage);
            os.marshal(stageid);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            isMultiStage = os.unmarshal_sbyte();
            stageid = os.unmarshal_int();

            return os;
        }
    }
}
