/*
 * Command 3518 carries nothing but its type: marshal and unmarshal leave the stream as it is, and
 * Clone returns a new empty instance.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the rewards not drawn yet.
    /// </summary>
    public class StageObtainNotDrawReward : Command
    {
        public const int COMMAND_TYPE = 3518;
        /// <summary>
        /// The literal passed to base must match COMMAND_TYPE.
        /// </summary>
        public StageObtainNotDrawReward() : base(3518)
        {
        }

        public override object Clone()
        {
            return new StageObtainNotDrawReward();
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
