/*
 * Protocol 93 whose body is the role name as Octets, the gender as one signed byte and an
 * RpcDataVector of GInventory, in that order; unmarshal reads them back the same way, replacing
 * rolename with a fresh Octets but filling the existing equipment vector.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Request: a new role for the account, with its name, gender (1: female) and the pieces of the
    /// pattern chosen; CreateRole_Re answers.
    /// </summary>
    public class CreateRole : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 93;
        public Octets rolename;
        public sbyte gender;
        public RpcDataVector<GInventory> equipment;
        public CreateRole() : base(93)
        {
            rolename = new Octets();
            gender = 0;
            equipment = new RpcDataVector<GInventory>();
        }

        public override object Clone()
        {
            // Name and equipment are cloned so the copy shares neither with this request.
            return new CreateRole {
                rolename = (Octets)rolename.Clone(), gender = (sbyte)gender, equipment = (RpcDataVector<GInventory>)equipment.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(rolename);
            os.marshal(gender);
            os.marshal(equipment);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            rolename = os.unmarshal_Octets();
            gender = os.unmarshal_sbyte();
            os.unmarshal(equipment);

            return os;
        }
    }
}
