namespace Inventory
{
    /// <summary>
    /// The chart session being played. A local one (the tutorial, whose chart loops) is played
    /// without the server: nothing is sent and the room's HUD stays hidden.
    /// </summary>
    public class ChartSession
    {
        private static readonly ChartSession instance = new ChartSession();

        /// <summary>
        /// Set when the play room loads a looping chart, and cleared when it loads one played once
        /// (PlayRoomWorld).
        /// </summary>
        private bool local;

        /// <summary>
        /// The tutorial guiding a local session; null for a session played once.
        /// </summary>
        private TutorialGuide tutorial;

        public static ChartSession GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Whether the session is played locally.
        /// </summary>
        public bool IsLocal()
        {
            return local;
        }

        /// <summary>
        /// The play room loads a chart: a looping one is the local tutorial, with its guide; the
        /// game's options follow the mode.
        /// </summary>
        public void Begin(Loop loop, Metadata.GameMode mode)
        {
            local = loop == Loop.Forever;
            tutorial = local ? new TutorialGuide() : null;
            GameOptions.GetInstance().SetMode(mode);
        }

        /// <summary>
        /// The tutorial guiding the session, or null.
        /// </summary>
        public TutorialGuide GetTutorial()
        {
            return tutorial;
        }
    }
}
