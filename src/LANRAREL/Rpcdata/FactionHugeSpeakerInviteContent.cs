/*
 * Encodes the club invitation carried by a horn: club id, club name, then the member's words.
 * unmarshal reads them back in the same order. Clone copies the id and clones both Octets.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// What a club's recruiting horn carries in its content: the club and the member's words.
    /// </summary>
    public class FactionHugeSpeakerInviteContent : IMarshal, ICloneable
    {
        public int factionid;
        public Octets factionname;
        public Octets user_words;
        public FactionHugeSpeakerInviteContent()
        {
            factionid = 0;
            factionname = new Octets();
            user_words = new Octets();
        }

        public object Clone()
        {
            return new FactionHugeSpeakerInviteContent {
                factionid = factionid, factionname = (Octets)factionname.Clone(), user_words = (Octets)user_words.Clone()
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(factionid);
            os.marshal(factionname);
            os.marshal(user_words);

            return os;
        }

        /// <summary>
        /// The read order must match marshal exactly. Both text fields are Octets, so swapping
        /// factionname and user_words here would quietly put the words in the name field.
        /// </summary>
        public OctetsStream unmarshal(OctetsStream os)
        {
            factionid = os.unmarshal_int();
            factionname = os.unmarshal_Octets();
            user_words = os.unmarshal_Octets();

            return os;
        }
    }
}
