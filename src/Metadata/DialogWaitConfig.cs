/*
 * Holds two floats, ScoreList then ScoreWaitFactor, read in that order after the base config
 * fields.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class DialogWaitConfig : Config
    {
        public float ScoreList;
        public float ScoreWaitFactor;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            ScoreList = reader.ReadSingle();
            ScoreWaitFactor = reader.ReadSingle();
        }
    }
}
