/*
 * Drives both samplers each frame from an inspector tempo, restarting beat counting whenever BPM
 * changes and sending beats and audio levels to the Conductor.
 */
using UnityEngine;
using Inventory;

public class MBTestUnit : MonoBehaviour
{

    private SpectrumSampler audioSampler = new SpectrumSampler();

    // Use this for initialization
    void Awake()
    {
        Conductor.Instance.SetTempo(BPM);
        Conductor.Instance.SetBeatSource(new FixedBeatSource());
    }

    private BeatSampler bpmSampler = new BeatSampler();

    // Use this for initialization
    void Start()
    {
        bpmSampler.Reset();
    }

    public float BPM;

    // Update is called once per frame
    void Update()
    {
        if (bpmSampler.GetBpm() != BPM)
        {
            bpmSampler.Reset();
            bpmSampler.SetBpm(BPM);
        }

        // A null listener routes beats to Conductor.SetBeat.
        bpmSampler.Advance(Time.deltaTime, null);
        audioSampler.Sample(audio);
    }
}
