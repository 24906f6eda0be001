/*
 * Turns audio and elapsed time into signals for the Conductor singleton. SpectrumSampler reduces
 * each frame's spectrum to a level between 0 and 1, measured against the loudest frame seen so
 * far. BeatSampler converts accumulated seconds and a tempo into whole beat indices and reports
 * each new index once. FixedBeatSource only supplies a constant priority.
 */
using UnityEngine;

namespace Inventory
{
    public class FixedBeatSource : IPriority
    {
        public int GetPriority()
        {
            return 100;
        }
    }

    public class SpectrumSampler
    {
        public void ResetPeak()
        {
            peak = 0f;
        }

        public void Sample(AudioSource g)
        {
            g.GetSpectrumData(spectrum, 0, FFTWindow.Blackman);
            int num = 0;
            float num2 = 0f;
            while (num < spectrum.Length)
            {
                // Each bin is weighted by the square of its index, so higher bins dominate the
                // sum; with 64 bins the weights run from 0 to 3969.
                num2 += spectrum[num] * (float)num * (float)num;
                num++;
            }
            peak = Mathf.Max(num2, peak);
            if (peak != 0f)
            {
                // The peak only grows until ResetPeak is called, so the ratio stays within 0..1;
                // for example, a sum of 2 against a peak of 8 gives a level of 0.25.
                SetLevel(Mathf.Lerp(0f, 1f, num2 / peak));
            }
            else
            {
                SetLevel(0f);
            }
            Conductor.Instance.SetLevels(GetLevel(), GetSecondLevel());
        }

        private float GetLevel()
        {
            return level;
        }

        private void SetLevel(float g)
        {
            level = g;
        }

        private float GetSecondLevel()
        {
            return secondLevel;
        }

        private void SetSecondLevel(float g)
        {
            secondLevel = g;
        }

        private float peak;
        private float[] spectrum = new float[64];
        private float[] buffer = new float[256];
        private float level;
        private float secondLevel;
    }

    public class BeatSampler
    {
        public void Advance(float g, IBeatListener i)
        {
            // Truncation gives the whole beat reached: at 120 bpm with 1.6 s elapsed, 3.2 becomes
            // beat 3. Time is added after this check, so this frame's delta only counts on the
            // next call.
            int j = (int)(GetBpm() * elapsed / 60f);
            if (lastBeat < j)
            {
                if (i == null)
                {
                    Conductor.Instance.SetBeat(j);
                }
                else
                {
                    i.OnBeat(j);
                }
                lastBeat = j;
            }
            elapsed += g;
        }

        public void Reset()
        {
            // Starting at -1 lets beat 0 fire on the first Advance after a reset.
            lastBeat = -1;
            elapsed = 0;
        }

        public float GetBpm()
        {
            return bpm;
        }

        public void SetBpm(float g)
        {
            bpm = g;
        }

        private float elapsed = 0;
        private int lastBeat = -1;
        private float bpm = 0f;
    }
}
