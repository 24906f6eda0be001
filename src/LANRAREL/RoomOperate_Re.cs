using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Notice to every member of a room: a role's operation in it (RoomOperate), or its refusal
    /// (retcode other than 0, to that role only).
    /// </summary>
    public class RoomOperate_Re : Command
    {
        public const int COMMAND_TYPE = 1008;
        public int retcode;
        public long roleid;
        public sbyte oper;
        public long argument1;
        public RoomOperate_Re() : base(1008)
        {
            retcode = 0;
            roleid = 0;
            oper = 0;
            argument1 = 0;
        }

        public override object Clone()
        {
            return new RoomOperate_Re {
                retcode = (int)retcode, roleid = (long)roleid, oper = (sbyte)oper, argument1 = (long)argument1
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(roleid);
            os.marshal(oper);
            os.marshal(argument1);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            retcode = os.unmarshal_int();
            roleid = os.unmarshal_long();
            oper = os.unmarshal_sbyte();
            argument1 = os.unmarshal_long();

            return os;
        }
    }
}
