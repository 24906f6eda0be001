/*
 * Requests what a player's card shows as Command 2011, carrying only the roleid as one long.
 * GetPlayerShowInfo_Re, Command 2012, holds the reply.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the info shown on a player's card.
    /// </summary>
    public class GetPlayerShowInfo : Command
    {
        public const int COMMAND_TYPE = 2011;
        public long roleid;
        /// <summary>
        /// base gets 2011, equal to COMMAND_TYPE, so change both together.
        /// </summary>
        public GetPlayerShowInfo() : base(2011)
        {
            roleid = 0;
        }

        public override object Clone()
        {
            return new GetPlayerShowInfo {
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
