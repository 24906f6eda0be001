/*
 * Command 1085 whose body is a ShortVector of notes, written as a count and then each short,
 * followed by finalperf as one byte; unmarshal reads the notes into the existing vector first,
 * then the byte.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the notes of a bubble and its final judgement.
    /// </summary>
    public class BubbleKeyNormal : Command
    {
        public const int COMMAND_TYPE = 1085;
        public ShortVector notes;
        /// <summary>
        /// One unsigned byte on the wire, so values run from 0 to 255.
        /// </summary>
        public byte finalperf;
        public BubbleKeyNormal() : base(1085)
        {
            notes = new ShortVector();
            finalperf = 0;
        }

        public override object Clone()
        {
            return new BubbleKeyNormal {
                notes = (ShortVector)notes.Clone(), finalperf = (byte)finalperf
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(notes);
            os.marshal(finalperf);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(notes);
            finalperf = os.unmarshal_byte();

            return os;
        }
    }
}
