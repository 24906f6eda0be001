/*
 * Answers GetFormerName as Command 3006 with a retcode, the roleid and a plain List of names,
 * which marshal and unmarshal encode by hand. For two names, the stream holds retcode, roleid, 2,
 * then both names.
 */
using System.Collections.Generic;
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Answer to GetFormerName: the role's former names, oldest first.
    /// </summary>
    public class GetFormerName_Re : Command
    {
        public const int COMMAND_TYPE = 3006;
        public int retcode;
        public long roleid;
        public List<Octets> names;
        public GetFormerName_Re() : base(3006)
        {
            retcode = 0;
            roleid = 0;
            names = new List<Octets>();
        }

        public override object Clone()
        {
            // ConvertAll builds a new list of cloned names, so the copy's list can change without
            // touching this one.
            return new GetFormerName_Re {
                retcode = (int)retcode, roleid = (long)roleid, names = names.ConvertAll(n => (Octets)n.Clone())
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(roleid);
            // A vector: its count, then its elements.
            os.marshal(names.Count);
            foreach (Octets name in names)
            {
                os.marshal(name);
            }

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            retcode = os.unmarshal_int();
            roleid = os.unmarshal_long();
            // Cleared first, so unmarshalling into a reused object replaces its names instead of
            // appending to them.
            names.Clear();
            // A count of zero or below adds nothing and leaves the list empty.
            for (int count = os.unmarshal_int(); count > 0; count--)
            {
                names.Add(os.unmarshal_Octets());
            }

            return os;
        }
    }
}
