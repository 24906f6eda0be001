using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: a random name for a new role of a gender (1: female); RandomRoleName_Re answers.
    /// </summary>
    public class RandomRoleName : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 91;
        public sbyte gender;
        public RandomRoleName() : base(91)
        {
            gender = 0;
        }

        public override object Clone()
        {
            return new RandomRoleName {
                gender = (sbyte)gender
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(gender);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            gender = os.unmarshal_sbyte();

            return os;
        }
    }
}
