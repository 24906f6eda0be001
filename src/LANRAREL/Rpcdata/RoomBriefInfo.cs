/*
 * Carries one room entry of the hall list through an OctetsStream. marshal writes the fourteen
 * fields from id to type in declaration order, and unmarshal reads them back in that order with
 * matching widths. The ids, status, mode and music id are ints; the password flag, counts, limits
 * and type are bytes. Clone copies each value and clones musicex.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A room as the hall lists it: ids, status, password flag, mode, head counts and limits for
    /// players and lookers, music and room type.
    /// </summary>
    public class RoomBriefInfo : IMarshal, ICloneable
    {
        public int id;
        public int logic_id;
        public int status;
        public byte needpassword;
        public int mode;
        /// <summary>
        /// Head counts and limits are bytes, so each holds 0 to 255. Nothing here checks that
        /// malenumber plus femalenumber stays within playerlimit, or that the looker counts stay
        /// within lookerlimit.
        /// </summary>
        public byte malenumber;
        public byte femalenumber;
        public byte playerlimit;
        public byte looker_malenumber;
        public byte looker_femalenumber;
        public byte lookerlimit;
        public int musicid;
        public Octets musicex;
        public byte type;
        /// <summary>
        /// Only musicex is set here; the other fields rely on C# zeroing them, so a fresh entry has
        /// every number at 0 and musicex as a new Octets.
        /// </summary>
        public RoomBriefInfo()
        {
            musicex = new Octets();
        }

        public object Clone()
        {
            return new RoomBriefInfo {
                id = id, logic_id = logic_id, status = status, needpassword = needpassword, mode = mode, malenumber = malenumber, femalenumber = femalenumber, playerlimit = playerlimit, looker_malenumber = looker_malenumber, looker_femalenumber = looker_femalenumber, lookerlimit = lookerlimit, musicid = musicid, musicex = (Octets)musicex.Clone(), type = type
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(id);
            os.marshal(logic_id);
            os.marshal(status);
            os.marshal(needpassword);
            os.marshal(mode);
            os.marshal(malenumber);
            os.marshal(femalenumber);
            os.marshal(playerlimit);
            os.marshal(looker_malenumber);
            os.marshal(looker_femalenumber);
            os.marshal(lookerlimit);
            os.marshal(musicid);
            os.marshal(musicex);
            os.marshal(type);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            id = os.unmarshal_int();
            logic_id = os.unmarshal_int();
            status = os.unmarshal_int();
            needpassword = os.unmarshal_byte();
            mode = os.unmarshal_int();
            malenumber = os.unmarshal_byte();
            femalenumber = os.unmarshal_byte();
            playerlimit = os.unmarshal_byte();
            looker_malenumber = os.unmarshal_byte();
            looker_femalenumber = os.unmarshal_byte();
            lookerlimit = os.unmarshal_byte();
            musicid = os.unmarshal_int();
            musicex = os.unmarshal_Octets();
            type = os.unmarshal_byte();

            return os;
        }
    }
}
