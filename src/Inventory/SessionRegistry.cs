using Inventory;

/// <summary>
/// The tutorial of the session being played.
/// </summary>
public static class SessionRegistry
{
    /// <summary>
    /// The tutorial guiding the session, or null when the session is not a tutorial.
    /// </summary>
    public static TutorialGuide GetTutorial()
    {
        return ChartSession.GetInstance().GetTutorial();
    }
}
