/*
 * Command 1202 carries four fields, written and read in a fixed order: an sbyte actiontype, int
 * actionid, int actionnum and a long targetroleid. All start at 0 in the constructor, and Clone
 * copies them by value.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: perform an action in the room, on a target role or none.
    /// </summary>
    public class RoomAction : Command
    {
        public const int COMMAND_TYPE = 1202;
        /// <summary>
        /// An sbyte, so -128 to 127, written and read with the sbyte methods ahead of the ints.
        /// </summary>
        public sbyte actiontype;
        public int actionid;
        public int actionnum;
        /// <summary>
        /// A long role id, the last field on the wire; it starts at 0 like the rest.
        /// </summary>
        public long targetroleid;
        public RoomAction() : base(1202)
        {
            actiontype = 0;
            actionid = 0;
            actionnum = 0;
            targetroleid = 0;
        }

        public override object Clone()
        {
            return new RoomAction {
                actiontype = (sbyte)actiontype, actionid = (int)actionid, actionnum = (int)actionnum, targetroleid = (long)targetroleid
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(actiontype);
            os.marshal(actionid);
            os.marshal(actionnum);
            os.marshal(targetroleid);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            actiontype = os.unmarshal_sbyte();
            actionid = os.unmarshal_int();
            actionnum = os.unmarshal_int();
            targetroleid = os.unmarshal_long();

            return os;
        }
    }
}
