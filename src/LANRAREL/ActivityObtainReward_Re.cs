/*
 * Command 2821 answering with retcode, id and index, all written as ints in that order and read
 * back the same way.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Response to ActivityObtainReward; retcode 0 is success.
    /// </summary>
    public class ActivityObtainReward_Re : Command
    {
        public const int COMMAND_TYPE = 2821;
        public int retcode;
        public int id;
        /// <summary>
        /// An int here, while ActivityObtainReward sends the index as a byte, so the answer carries
        /// the same index in a wider field.
        /// </summary>
        public int index;
        public ActivityObtainReward_Re() : base(2821)
        {
            retcode = 0;
            id = 0;
            index = 0;
        }

        public override object Clone()
        {
            return new ActivityObtainReward_Re {
                retcode = (int)retcode, id = (int)id, index = (int)index
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(id);
            os.marshal(index);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            retcode = os.unmarshal_int();
            id = os.unmarshal_int();
            index = os.unmarshal_int();

            return os;
        }
    }
}
