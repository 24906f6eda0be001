using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Notice: the role's VIP level and the VIP awards it has taken (bit n set: the award of level n).
    /// </summary>
    public class PlayerVIPInfoUpdate : Command
    {
        public const int COMMAND_TYPE = 2016;
        public int viplevel;
        public int awards;
        public PlayerVIPInfoUpdate() : base(2016)
        {
            viplevel = 0;
            awards = 0;
        }

        public override object Clone()
        {
            return new PlayerVIPInfoUpdate {
                viplevel = (int)viplevel, awards = (int)awards
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(viplevel);
            os.marshal(awards);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            viplevel = os.unmarshal_int();
            awards = os.unmarshal_int();

            return os;
        }
    }
}
