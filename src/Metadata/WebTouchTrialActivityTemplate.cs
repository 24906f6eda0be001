/*
 * Reads an activity template whose own part is one award config, loaded in place with no count.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class WebTouchTrialActivityTemplate : ActivityTemplate
    {
        public ActivityAwardConfig award;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            award = Read<ActivityAwardConfig>(reader);
        }
    }
}
