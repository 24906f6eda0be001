/*
 * Asks for a role's earlier names as Command 3005, carrying only that roleid as one long.
 * GetFormerName_Re, Command 3006, carries the answer.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the names a role had before.
    /// </summary>
    public class GetFormerName : Command
    {
        public const int COMMAND_TYPE = 3005;
        public long roleid;
        /// <summary>
        /// base gets 3005, the same as COMMAND_TYPE, so the two must be changed together.
        /// </summary>
        public GetFormerName() : base(3005)
        {
            roleid = 0;
        }

        public override object Clone()
        {
            return new GetFormerName {
                roleid = (long)roleid
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();

            return os;
        }
    }
}
