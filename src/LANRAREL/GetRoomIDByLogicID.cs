/*
 * Asks for the room id behind a hall's logic id as protocol 8942, sending roleid, hall, logic_id
 * and client_flag in that order through marshal and unmarshal.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the id of the room shown under a logic id (its number in the hall).
    /// </summary>
    public class GetRoomIDByLogicID : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8942;
        public long roleid;
        public int hall;
        public int logic_id;
        public sbyte client_flag;
        public GetRoomIDByLogicID() : base(8942)
        {
            roleid = 0;
            hall = 0;
            logic_id = 0;
            client_flag = 0;
        }

        public override object Clone()
        {
            return new GetRoomIDByLogicID {
                roleid = (long)roleid, hall = (int)hall, logic_id = (int)logic_id, client_flag = (sbyte)client_flag
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            // hall and logic_id are adjacent ints, so their order must match in unmarshal. If they
            // are swapped on one side, the hall and the room number trade values silently.
            os.marshal(hall);
            os.marshal(logic_id);
            os.marshal(client_flag);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            hall = os.unmarshal_int();
            logic_id = os.unmarshal_int();
            client_flag = os.unmarshal_sbyte();

            return os;
        }
    }
}
