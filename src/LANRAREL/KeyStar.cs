/*
 * Sends the hit keys as one ShortVector; it derives from Command rather than Protocol and is
 * numbered by COMMAND_TYPE.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the keys the player hit on the star chart.
    /// </summary>
    public class KeyStar : Command
    {
        public const int COMMAND_TYPE = 1069;
        public ShortVector keygroup;
        public KeyStar() : base(1069)
        {
            keygroup = new ShortVector();
        }

        public override object Clone()
        {
            return new KeyStar {
                keygroup = (ShortVector)keygroup.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(keygroup);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            // Reads into the existing keygroup, so the field keeps the instance made in the
            // constructor.
            os.unmarshal(keygroup);

            return os;
        }
    }
}
