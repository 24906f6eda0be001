/*
 * Command 1001 packs a room request: an Octets password followed by five ints (scene, hall, stage,
 * room type, item). marshal writes them in declaration order and unmarshal reads them back in the
 * same order, replacing roompassword with a newly read Octets.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: create a room.
    /// </summary>
    public class RoomCreate : Command
    {
        public const int COMMAND_TYPE = 1001;
        /// <summary>
        /// Starts as a new Octets and is cloned through its own Clone, while the ints are copied by
        /// value.
        /// </summary>
        public Octets roompassword;
        public int roomscene;
        public int hallid;
        public int stageid;
        public int roomtype;
        public int itemid;
        public RoomCreate() : base(1001)
        {
            roompassword = new Octets();
            roomscene = 0;
            hallid = 0;
            stageid = 0;
            roomtype = 0;
            itemid = 0;
        }

        public override object Clone()
        {
            return new RoomCreate {
                roompassword = (Octets)roompassword.Clone(), roomscene = (int)roomscene, hallid = (int)hallid, stageid = (int)stageid, roomtype = (int)roomtype, itemid = (int)itemid
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roompassword);
            os.marshal(roomscene);
            os.marshal(hallid);
            os.marshal(stageid);
            os.marshal(roomtype);
            os.marshal(itemid);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            // Read first because marshal writes it first; reordering either method alone would
            // make every int that follows land in the wrong field.
            roompassword = os.unmarshal_Octets();
            roomscene = os.unmarshal_int();
            hallid = os.unmarshal_int();
            stageid = os.unmarshal_int();
            roomtype = os.unmarshal_int();
            itemid = os.unmarshal_int();

            return os;
        }
    }
}
