namespace Metadata
{
    using System.IO;

    /// <summary>
    /// The guide that follows accepting a task, and the tasks for which it is shown.
    /// </summary>
    [System.Serializable]
    public class PlayerGuideConfig : Config
    {
        public int acceptTaskGuideID;
        public int[] tasksNeedGuide;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            acceptTaskGuideID = reader.ReadInt32();
            tasksNeedGuide = ReadInt32Array(reader);
        }
    }
}
