/*
 * Protocol 92 carries the name as raw Octets. marshal writes the bytes, and unmarshal replaces
 * rolename with a newly read Octets.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Response: a random name for a new role.
    /// </summary>
    public class RandomRoleName_Re : LANRAREL.IO.Protocol
    {
        /// <summary>
        /// Named PROTOCOL_TYPE because this class derives from LANRAREL.IO.Protocol rather than
        /// Command, and passes 92 to that base.
        /// </summary>
        public const int PROTOCOL_TYPE = 92;
        public Octets rolename;
        public RandomRoleName_Re() : base(92)
        {
            rolename = new Octets();
        }

        public override object Clone()
        {
            return new RandomRoleName_Re {
                rolename = (Octets)rolename.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(rolename);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            // Assigns a new instance rather than filling the old one, unlike the in-place reads
            // used for vectors and records.
            rolename = os.unmarshal_Octets();

            return os;
        }
    }
}
