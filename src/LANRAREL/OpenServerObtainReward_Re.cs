/*
 * Answer 2823 to the reward request, carrying an int retcode and an int id. Both start at 0;
 * marshal writes retcode then id, and unmarshal reads them in that order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Response to OpenServerObtainReward; retcode 0 is success.
    /// </summary>
    public class OpenServerObtainReward_Re : Command
    {
        public const int COMMAND_TYPE = 2823;
        public int retcode;
        /// <summary>
        /// An int, wider than the byte id of OpenServerObtainReward: a value such as 300 fits here
        /// but not in that request's field.
        /// </summary>
        public int id;
        public OpenServerObtainReward_Re() : base(2823)
        {
            retcode = 0;
            id = 0;
        }

        public override object Clone()
        {
            return new OpenServerObtainReward_Re {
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
            retcode = os.unmarshal_int();
            id = os.unmarshal_int();

            return os;
        }
    }
}
