/*
 * Requests a hall's room list as protocol 8940 from eleven fixed fields: hall, roleid, the range
 * bounds, the idle flag, and two sets of ruletype, category and subcategory. marshal and unmarshal
 * walk them in the same order. Since almost all are ints, changing the order on one side alone
 * decodes without error but fills the wrong fields.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the rooms of a hall from rangestart to rangeend, only idle ones when inidle is set,
    /// narrowed by up to two rule filters.
    /// </summary>
    public class GetRoomList : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8940;
        public int hall;
        public long roleid;
        public int rangestart;
        public int rangeend;
        /// <summary>
        /// Unlike its neighbours, this is a byte, marshalled as a byte and read with
        /// unmarshal_byte, so its type must stay the same on both sides.
        /// </summary>
        public byte inidle;
        public int ruletype;
        public int category;
        public int subcategory;
        /// <summary>
        /// The second filter mirrors the first field for field, and the constructor leaves all six
        /// filter fields at 0.
        /// </summary>
        public int ruletype2;
        public int category2;
        public int subcategory2;
        public GetRoomList() : base(8940)
        {
            hall = 0;
            roleid = 0;
            rangestart = 0;
            rangeend = 0;
            inidle = 0;
            ruletype = 0;
            category = 0;
            subcategory = 0;
            ruletype2 = 0;
            category2 = 0;
            subcategory2 = 0;
        }

        public override object Clone()
        {
            return new GetRoomList {
                hall = (int)hall, roleid = (long)roleid, rangestart = (int)rangestart, rangeend = (int)rangeend, inidle = (byte)inidle, ruletype = (int)ruletype, category = (int)category, subcategory = (int)subcategory, ruletype2 = (int)ruletype2, category2 = (int)category2, subcategory2 = (int)subcategory2
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(hall);
            // roleid comes after hall here, unlike the other requests in this set where roleid is
            // first, and unmarshal follows the same order.
            os.marshal(roleid);
            os.marshal(rangestart);
            os.marshal(rangeend);
            os.marshal(inidle);
            os.marshal(ruletype);
            os.marshal(category);
            os.marshal(subcategory);
            os.marshal(ruletype2);
            os.marshal(category2);
            os.marshal(subcategory2);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            hall = os.unmarshal_int();
            roleid = os.unmarshal_long();
            rangestart = os.unmarshal_int();
            rangeend = os.unmarshal_int();
            inidle = os.unmarshal_byte();
            ruletype = os.unmarshal_int();
            category = os.unmarshal_int();
            subcategory = os.unmarshal_int();
            ruletype2 = os.unmarshal_int();
            category2 = os.unmarshal_int();
            subcategory2 = os.unmarshal_int();

            return os;
        }
    }
}
