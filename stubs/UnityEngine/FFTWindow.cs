// Stand-in for UnityEngine.FFTWindow (Unity 4): the window applied to the samples before
// AudioSource.GetSpectrumData transforms them.
namespace UnityEngine
{
    public enum FFTWindow
    {
        Rectangular,
        Triangle,
        Hamming,
        Hanning,
        Blackman,
        BlackmanHarris
    }
}
