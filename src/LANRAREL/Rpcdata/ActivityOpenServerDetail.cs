/*
 * Moves the server-opening progress through an OctetsStream: the LongVector of per-day progress
 * goes first, then the two masks, and unmarshal reads them in that order. Clone calls the vector's
 * own Clone rather than sharing the reference.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// Progress of the server-opening activity: the progress of each day and the finished and
    /// obtained rewards as bit masks.
    /// </summary>
    public class ActivityOpenServerDetail : IMarshal, ICloneable
    {
        public LongVector finish_progress;
        public int finish_mask;
        public int obtain_reward_mask;
        public ActivityOpenServerDetail()
        {
            finish_progress = new LongVector();
            finish_mask = 0;
            obtain_reward_mask = 0;
        }

        public object Clone()
        {
            return new ActivityOpenServerDetail {
                finish_progress = (LongVector)finish_progress.Clone(), finish_mask = (int)finish_mask, obtain_reward_mask = (int)obtain_reward_mask
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(finish_progress);
            os.marshal(finish_mask);
            os.marshal(obtain_reward_mask);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            // The vector is read into the instance the constructor made instead of being replaced,
            // so finish_progress must not be null when unmarshal runs.
            os.unmarshal(finish_progress);
            finish_mask = os.unmarshal_int();
            obtain_reward_mask = os.unmarshal_int();

            return os;
        }
    }
}
