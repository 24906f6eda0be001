/*
 * Carries the faction's new officer titles as Command 1307. The whole payload is one vector of
 * GFactionOfficerTitle, which marshal hands to OctetsStream and unmarshal refills in place.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Request: rename the faction's officer titles.
    /// </summary>
    public class FactionModifyTitleName : Command
    {
        public const int COMMAND_TYPE = 1307;
        public RpcDataVector<GFactionOfficerTitle> faction_officer_title_vec;
        public FactionModifyTitleName() : base(1307)
        {
            // Must exist before unmarshal runs, since unmarshal fills this object rather than
            // assigning a new one.
            faction_officer_title_vec = new RpcDataVector<GFactionOfficerTitle>();
        }

        public override object Clone()
        {
            return new FactionModifyTitleName {
                faction_officer_title_vec = (RpcDataVector<GFactionOfficerTitle>)faction_officer_title_vec.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(faction_officer_title_vec);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(faction_officer_title_vec);

            return os;
        }
    }
}
