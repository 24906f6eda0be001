// Stand-in for Unity 4's AudioSource and FFTWindow: a source keeps its clip and volume and plays nothing,
// so the spectrum it reports is silence.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        float m_Volume = 1f;

        /// <summary>The source's volume, 0 to 1.</summary>
        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        /// <summary>Fills samples with the spectrum of what the source plays on the channel; nothing is played,
        /// so every band is zero.</summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            Array.Clear(samples, 0, samples.Length);
        }
    }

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
