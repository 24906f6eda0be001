using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Notice to every member of a room: a role's action (its RoomAction), on a target role or none;
    /// retcode other than 0 refuses it, to that role only.
    /// </summary>
    public class RoomAction_Re : Command
    {
        public const int COMMAND_TYPE = 1203;
        public int retcode;
        public long roleid;
        public sbyte actiontype;
        public int actionid;
        public long targetroleid;
        public RoomAction_Re() : base(1203)
        {
            retcode = 0;
            roleid = 0;
            actiontype = 0;
            actionid = 0;
            targetroleid = 0;
        }

        public override object Clone()
        {
            return new RoomAction_Re {
                retcode = (int)retcode, roleid = (long)roleid, actiontype = (sbyte)actiontype, actionid = (int)actionid, targetroleid = (long)targetroleid
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(roleid);
            os.marshal(actiontype);
            os.marshal(actionid);
            os.marshal(targetroleid);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            retcode = os.unmarshal_int();
            roleid = os.unmarshal_long();
            actiontype = os.unmarshal_sbyte();
            actionid = os.unmarshal_int();
            targetroleid = os.unmarshal_long();

            return os;
        }
    }
}
