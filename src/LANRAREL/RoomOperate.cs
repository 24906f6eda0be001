/*
 * Command 1007 sends an sbyte oper, a long, an int and an Octets, in that order. marshal writes
 * them, and unmarshal reads them back the same way, replacing argument3 with a newly read Octets.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: an operation in the room, told apart by oper; argument3 carries text or a packed
    /// payload.
    /// </summary>
    public class RoomOperate : Command
    {
        public const int COMMAND_TYPE = 1007;
        /// <summary>
        /// An sbyte, so -128 to 127, read with unmarshal_sbyte; this class carries the arguments
        /// without checking them against it.
        /// </summary>
        public sbyte oper;
        public long argument1;
        public int argument2;
        /// <summary>
        /// Raw bytes, written after the two numeric arguments; Clone calls Octets.Clone on it,
        /// while the numbers are copied by value.
        /// </summary>
        public Octets argument3;
        public RoomOperate() : base(1007)
        {
            oper = 0;
            argument1 = 0;
            argument2 = 0;
            argument3 = new Octets();
        }

        public override object Clone()
        {
            return new RoomOperate {
                oper = (sbyte)oper, argument1 = (long)argument1, argument2 = (int)argument2, argument3 = (Octets)argument3.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(oper);
            os.marshal(argument1);
            os.marshal(argument2);
            os.marshal(argument3);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            oper = os.unmarshal_sbyte();
            argument1 = os.unmarshal_long();
            argument2 = os.unmarshal_int();
            argument3 = os.unmarshal_Octets();

            return os;
        }
    }
}
