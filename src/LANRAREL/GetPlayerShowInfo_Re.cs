/*
 * Replies to GetPlayerShowInfo as Command 2012 with retcode, roleid, the name and the gender byte,
 * which marshal writes and unmarshal reads back in exactly that order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Answer to GetPlayerShowInfo: the player's name and gender.
    /// </summary>
    public class GetPlayerShowInfo_Re : Command
    {
        public const int COMMAND_TYPE = 2012;
        public int retcode;
        public long roleid;
        public Octets name;
        public byte gender;
        public GetPlayerShowInfo_Re() : base(2012)
        {
            retcode = 0;
            roleid = 0;
            // Starts as an empty Octets so Clone can clone it on a new object without a null
            // check. unmarshal replaces it with the value it reads.
            name = new Octets();
            gender = (byte)0;
        }

        public override object Clone()
        {
            return new GetPlayerShowInfo_Re {
                retcode = (int)retcode, roleid = (long)roleid, name = (Octets)name.Clone(), gender = (byte)gender
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(roleid);
            os.marshal(name);
            // gender goes last as a byte and is read with unmarshal_byte, so its type must match
            // on both sides.
            os.marshal(gender);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            retcode = os.unmarshal_int();
            roleid = os.unmarshal_long();
            name = os.unmarshal_Octets();
            gender = os.unmarshal_byte();

            return os;
        }
    }
}
