using System;
using System.Collections.Generic;
using App;
using App.Avatars;

/// <summary>
/// The rules of the round being danced: the star rules (StarDanceProcessor) or the key-lane rules
/// (JudgeSystem). A new rules object becomes the current one as it is constructed, so that the
/// parts it builds in its constructor already find it. The play room drives it: Begin sets it up
/// and starts it, Update runs once a frame with the playback state, Pause/Resume/Tick follow the
/// game clock, and End stops and disposes it.
/// </summary>
public abstract class AutoPlayRules
{
    private static AutoPlayRules current;

    /// <summary>
    /// Set when the local player only watches the round: nothing is judged nor sent.
    /// </summary>
    private bool observing;

    /// <summary>
    /// Set when the round is danced by one player alone.
    /// </summary>
    private bool solo;

    /// <summary>
    /// Whether the show-time camera may start.
    /// </summary>
    private bool showTimeCamera = true;

    private bool inShowTime;

    /// <summary>
    /// The sections already closed by a show time.
    /// </summary>
    private int closedSections;

    private List<Action<Player>> targetListeners = new List<Action<Player>>();

    /// <summary>
    /// The new rules replace the current ones, whose round ends.
    /// </summary>
    protected AutoPlayRules()
    {
        AutoPlayRules previous = current;
        current = this;
        if (previous != null)
        {
            previous.End();
        }
    }

    /// <summary>
    /// The rules of the round being danced, or null.
    /// </summary>
    public static AutoPlayRules GetCurrent()
    {
        return current;
    }

    /// <summary>
    /// Whether the notes are hit by auto play.
    /// </summary>
    public static bool IsAutoPlayOn()
    {
        Inventory.StarDanceProcessor processor = current as Inventory.StarDanceProcessor;
        return processor != null && processor.IsAutoPlay();
    }

    /// <summary>
    /// Makes the rules current, sets the round up (the clock, the chart and the judging), hands the
    /// player the dance follows to the target listeners and starts the round.
    /// </summary>
    public static void Begin(AutoPlayRules rules, bool observing)
    {
        current = rules;
        rules.observing = observing;
        rules.OnInitialize();
        rules.OnRelease();
        Player target = LocalPlayer.GetInstance();
        foreach (Action<Player> listener in rules.targetListeners)
        {
            listener(target);
        }
        rules.OnStart();
        rules.OnEnter();
    }

    /// <summary>
    /// One frame of the round with the playback state (Ultra while the music plays): the clock
    /// advances by the frame's time while the music plays.
    /// </summary>
    public void Update(Quality state)
    {
        if (state == Quality.Ultra)
        {
            GameClock.GetInstance().Advance(UnityEngine.Time.deltaTime);
        }
        OnStateChanged(state);
        OnTimeUpdate(state);
    }

    public void Pause()
    {
        OnPause();
        OnPress();
    }

    public void Resume()
    {
        OnResume();
    }

    public void Tick(long time)
    {
        OnTick(time);
    }

    /// <summary>
    /// Stops the round and releases what it built; the rules are then no longer current.
    /// </summary>
    public void End()
    {
        OnStop();
        OnDispose();
        OnMiss();
        GameClock.GetInstance().Stop();
        if (current == this)
        {
            current = null;
        }
    }

    public virtual bool IsActive
    {
        get { return current == this; }
    }

    public virtual bool IsFinished()
    {
        return false;
    }

    /// <summary>
    /// Adds a listener told of the player the dance follows when the round begins.
    /// </summary>
    public void AddTargetListener(Action<Player> listener)
    {
        targetListeners.Add(listener);
    }

    /// <summary>
    /// Whether the local player only watches the round.
    /// </summary>
    public bool IsObserving()
    {
        return observing;
    }

    /// <summary>
    /// Whether the round is played locally, without the server (the tutorial).
    /// </summary>
    public bool IsLocal()
    {
        return Inventory.ChartSession.GetInstance().IsLocal();
    }

    /// <summary>
    /// The players dancing in the room.
    /// </summary>
    public Player[] GetPlayers()
    {
        return new List<Player>(PlayerManager.GetInstance()).ToArray();
    }

    protected void SetSolo(bool value)
    {
        solo = value;
    }

    /// <summary>
    /// The clock the round is timed by.
    /// </summary>
    public GameClock GetTiming()
    {
        return GameClock.GetInstance();
    }

    /// <summary>
    /// A show time begins.
    /// </summary>
    public void BeginShowTime()
    {
        inShowTime = true;
    }

    /// <summary>
    /// The show time ends and closes the section before it.
    /// </summary>
    public void EndShowTime()
    {
        if (inShowTime)
        {
            inShowTime = false;
            closedSections++;
        }
    }

    public void AllowShowTimeCamera(bool value)
    {
        showTimeCamera = value;
    }

    /// <summary>
    /// Whether the show-time camera may start.
    /// </summary>
    public bool IsShowTimeCameraAllowed()
    {
        return showTimeCamera;
    }

    /// <summary>
    /// The index of the section last danced: one more than the sections closed by a show time.
    /// </summary>
    public int GetSectionIndex()
    {
        return closedSections + 1;
    }

    public virtual void OnEnter()
    {
    }

    public virtual void OnPress()
    {
    }

    protected virtual void OnRelease()
    {
    }

    protected virtual void OnMiss()
    {
    }

    protected virtual void OnTimeUpdate(Quality quality)
    {
    }

    /// <summary>
    /// The clock stops while the round is paused.
    /// </summary>
    public virtual void OnPause()
    {
        GameClock.GetInstance().Pause();
    }

    public virtual void OnResume()
    {
        GameClock.GetInstance().Resume();
    }

    /// <summary>
    /// The server's time of the round, in milliseconds from its start: the clock follows it.
    /// </summary>
    public virtual void OnTick(long time)
    {
        GameClock.GetInstance().Sync(time / 1000f);
    }

    public virtual void OnStart()
    {
    }

    public virtual void OnStop()
    {
    }

    protected virtual void OnInitialize()
    {
    }

    protected virtual void OnStateChanged(Quality state)
    {
    }

    protected virtual void OnDispose()
    {
    }
}
