/*
 * Serializes the answer to command 3524 as three ints, retcode, chapterid and passtype, written
 * and read in that order. Clone copies all three.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Response to a stage reward card request; retcode 0 is success.
    /// </summary>
    public class StageObtainRmoneyReward_Re : Command
    {
        public const int COMMAND_TYPE = 3524;
        public int retcode;
        public int chapterid;
        public int passtype;
        public StageObtainRmoneyReward_Re() : base(3524)
        {
            // A fresh response starts with retcode 0, the success code, so a response that is
            // built but never filled in reads as a success.
            retcode = 0;
            chapterid = 0;
            passtype = 0;
        }

        public override object Clone()
        {
            return new StageObtainRmoneyReward_Re {
                retcode = (int)retcode, chapterid = (int)chapterid, passtype = (int)passtype
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(chapterid);
            os.marshal(passtype);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            retcode = os.unmarshal_int();
            chapterid = os.unmarshal_int();
            passtype = os.unmarshal_int();

            return os;
        }
    }
}
