using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Response to a level reward request; retcode 0 is success.
    /// </summary>
    public class LevelUpRewardObtain_Re : Command
    {
        /// <summary>
        /// Reports the result of one level reward request as two ints: retcode, then id.
        /// </summary>
        public const int COMMAND_TYPE = 3202;
        public int retcode;
        public int id;
        public LevelUpRewardObtain_Re() : base(3202)
        {
            // Both start at zero, which a default-built instance would report as success.
            retcode = 0;
            id = 0;
        }

        public override object Clone()
        {
            return new LevelUpRewardObtain_Re {
                retcode = (int)retcode, id = (int)id
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(id);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            // retcode is read first, and id is read whatever the retcode is.
            retcode = os.unmarshal_int();
            id = os.unmarshal_int();

            return os;
        }
    }
}
