using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request of the reward of a level of the level-up activity: id is the level's index in its template.
    /// </summary>
    public class LevelUpRewardObtain : Command
    {
        public const int COMMAND_TYPE = 3201;
        public int id;
        public LevelUpRewardObtain() : base(3201)
        {
            id = 0;
        }

        public override object Clone()
        {
            return new LevelUpRewardObtain {
                id = (int)id
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(id);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            id = os.unmarshal_int();

            return os;
        }
    }
}
