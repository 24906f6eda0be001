namespace Metadata
{
    /// <summary>
    /// Which image effects each graphics level turns on: every array is indexed by level (0..3).
    /// </summary>
    [System.Serializable]
    public class GfxLevelSetting
    {
        public bool[] MirroReflection;
        public bool[] PlayerEdgeLight;
        public bool[] CameraTransition;
        public bool[] ColorTransition;
        public bool[] DepthOfField;
        public bool[] FadeIn;
        public bool[] FadeOut;
        public bool[] Grayscale;
        public bool[] BloomLens;
        public bool[] MotionBlur;
    }
}
