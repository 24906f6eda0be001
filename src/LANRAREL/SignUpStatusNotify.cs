/*
 * Command 3607 has no body: marshal and unmarshal return the stream untouched, so the command type
 * alone carries the notice. Clone just makes a new instance.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Notice: the player's sign-up status.
    /// </summary>
    public class SignUpStatusNotify : Command
    {
        public const int COMMAND_TYPE = 3607;
        public SignUpStatusNotify() : base(3607)
        {
        }

        public override object Clone()
        {
            return new SignUpStatusNotify();
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            return os;
        }
    }
}
