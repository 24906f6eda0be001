using App.Avatars;
using Metadata;

/// <summary>
/// The options of the game being played, all given by its mode.
/// </summary>
public class GameOptions
{
    private static GameOptions _instance = new GameOptions();

    private GameMode _mode;

    private bool _challengeMode;

    public static GameOptions GetInstance()
    {
        return _instance;
    }


    public void SetMode(GameMode mode)
    {
        _mode = mode;
    }

    /// <summary>
    /// Team mode: the team panels show.
    /// </summary>
    public bool GetIsTeamMode()
    {
        return _mode == GameMode.StarTeam || _mode == GameMode.StarBubbleTeam;
    }

    /// <summary>
    /// Touch mode: the notes come in four pieces, one for each quarter of the screen.
    /// </summary>
    public bool GetIsTouchMode()
    {
        return _mode == GameMode.StarTouch || _mode == GameMode.StarTouchLovers || _mode == GameMode.StarTouchQuestion;
    }

    /// <summary>
    /// Lovers mode: players dance as couples.
    /// </summary>
    public bool GetIsLoversMode()
    {
        return _mode == GameMode.StarLovers || _mode == GameMode.StarBubbleLovers || _mode == GameMode.StarTouchLovers
            || _mode == GameMode.StarNormalRandomLover;
    }

    /// <summary>
    /// Random mode: the notes are drawn at random.
    /// </summary>
    public bool GetIsRandomMode()
    {
        return _mode == GameMode.StarNormalRandom || _mode == GameMode.StarNormalRandomLover
            || _mode == GameMode.StarNormalRandomQuestion;
    }

    /// <summary>
    /// Bubble mode: each show time is a bubble to burst.
    /// </summary>
    public bool GetIsBubbleMode()
    {
        return _mode == GameMode.StarBubble || _mode == GameMode.StarBubbleLovers || _mode == GameMode.StarBubbleTeam;
    }

    /// <summary>
    /// Question mode: a question is answered at each show time.
    /// </summary>
    public bool GetIsQuestionMode()
    {
        return _mode == GameMode.StarQuestion || _mode == GameMode.StarTouchQuestion
            || _mode == GameMode.StarNormalRandomQuestion;
    }

    /// <summary>
    /// Challenge mode: the room plays a level of the career instead of a chosen song.
    /// </summary>
    public bool GetIsChallengeMode()
    {
        return _challengeMode;
    }

    public void SetChallengeMode(bool challenge)
    {
        _challengeMode = challenge;
    }

    /// <summary>
    /// Meet mode: the room belongs to an East or Center meeting.
    /// </summary>
    public bool GetIsMeetMode()
    {
        Zone meeting = App.Avatars.GameSession.Instance().GetMeetingType();
        return meeting == Zone.East || meeting == Zone.Center;
    }
}
