/*
 * Sends a rename of the faction as Command 1305, carrying only the new full name and the new short
 * name. Unlike the Protocol requests here, it sends no roleid.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: rename the sender's faction and its short name.
    /// </summary>
    public class FactionModifyName : Command
    {
        public const int COMMAND_TYPE = 1305;
        public Octets new_faction_name;
        public Octets new_faction_simplename;
        public FactionModifyName() : base(1305)
        {
            // Both names start as empty Octets so Clone can call Clone on them without a null
            // check, even before unmarshal has run.
            new_faction_name = new Octets();
            new_faction_simplename = new Octets();
        }

        public override object Clone()
        {
            return new FactionModifyName {
                new_faction_name = (Octets)new_faction_name.Clone(), new_faction_simplename = (Octets)new_faction_simplename.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(new_faction_name);
            os.marshal(new_faction_simplename);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            new_faction_name = os.unmarshal_Octets();
            new_faction_simplename = os.unmarshal_Octets();

            return os;
        }
    }
}
