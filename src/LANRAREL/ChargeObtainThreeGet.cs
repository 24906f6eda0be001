/*
 * Command 2832 with no body: marshal and unmarshal leave the stream as it is, and
 * ChargeObtainThreeGet_Re, command 2833, carries the answer.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request with no body for the third-stage charge reward.
    /// </summary>
    public class ChargeObtainThreeGet : Command
    {
        public const int COMMAND_TYPE = 2832;
        public ChargeObtainThreeGet() : base(2832)
        {
        }

        public override object Clone()
        {
            return new ChargeObtainThreeGet();
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            return os;
        }
    }
}
