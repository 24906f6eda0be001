using UnityEngine;

/// <summary>
/// The tutorial's guide during a local session: a note about to arrive cues it with its score event
/// and lane, and it holds the song's judging while it shows that cue.
/// </summary>
public class TutorialGuide
{
    /// <summary>
    /// How long a cue is shown, in seconds.
    /// </summary>
    private const float HoldSeconds = 1f;

    private float holdUntil = float.MinValue;

    /// <summary>
    /// Whether a cue is being shown.
    /// </summary>
    public bool IsShowingCue()
    {
        return Time.time < holdUntil;
    }

    /// <summary>
    /// Shows the cue of a note: the event it makes (tap, hold start or end, slide) on its lane.
    /// </summary>
    public void ShowCue(Data.TutorialCues.ScoreEvent scoreEvent, int lane)
    {
        holdUntil = Time.time + HoldSeconds;
    }
}
