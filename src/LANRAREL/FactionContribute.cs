/*
 * Carries one int, the amount to contribute, as Command 1303. marshal writes that int and
 * unmarshal reads it back, so the two must keep the same single field.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: contribute to the faction.
    /// </summary>
    public class FactionContribute : Command
    {
        public const int COMMAND_TYPE = 1303;
        public int contribute;
        /// <summary>
        /// The literal passed to base repeats COMMAND_TYPE, so a change to one needs the same
        /// change to the other.
        /// </summary>
        public FactionContribute() : base(1303)
        {
            contribute = 0;
        }

        public override object Clone()
        {
            return new FactionContribute {
                contribute = (int)contribute
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(contribute);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            contribute = os.unmarshal_int();

            return os;
        }
    }
}
