/*
 * Command 1093 carries two ints, index then level, which the constructor zeroes. marshal writes
 * them in that order and unmarshal reads them back the same way.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: start an expression during the dance.
    /// </summary>
    public class PlayerAeratinBegin : Command
    {
        public const int COMMAND_TYPE = 1093;
        /// <summary>
        /// Both fields are plain ints with no range check in this class.
        /// </summary>
        public int index;
        public int level;
        public PlayerAeratinBegin() : base(1093)
        {
            index = 0;
            level = 0;
        }

        public override object Clone()
        {
            return new PlayerAeratinBegin {
                index = (int)index, level = (int)level
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(index);
            os.marshal(level);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            index = os.unmarshal_int();
            level = os.unmarshal_int();

            return os;
        }
    }
}
