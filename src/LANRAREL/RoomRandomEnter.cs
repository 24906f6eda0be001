using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: enter any room of the hall that has room for one more.
    /// </summary>
    public class RoomRandomEnter : Command
    {
        public const int COMMAND_TYPE = 1200;
        public int hallid;
        public RoomRandomEnter() : base(1200)
        {
            hallid = 0;
        }

        public override object Clone()
        {
            return new RoomRandomEnter {
                hallid = (int)hallid
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(hallid);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            hallid = os.unmarshal_int();

            return os;
        }
    }
}
