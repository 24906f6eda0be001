/*
 * Packs one role's dance score as a long role id followed by an int score, and unpacks it in that
 * order. Clone copies both values into a new instance.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// The score of one role in a dance.
    /// </summary>
    public class PlayerDanceScore : IMarshal, ICloneable
    {
        public long roleid;
        /// <summary>
        /// An int, so a score can range from int.MinValue to int.MaxValue; nothing here limits it.
        /// </summary>
        public int score;

        public PlayerDanceScore()
        {
            roleid = 0;
            score = 0;
        }

        public object Clone()
        {
            return new PlayerDanceScore {
                roleid = (long)roleid,
                score = (int)score
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(score);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            score = os.unmarshal_int();

            return os;
        }
    }
}
