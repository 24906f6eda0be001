using App.Avatars;

namespace Chat
{
    /// <summary>
    /// Notes the steps a player passes through on the way into the game, in the log.
    /// </summary>
    public static class FlowTracker
    {
        public enum FlowStep
        {
            LoginShown,
        }

        public static void Record(FlowStep step)
        {
            Logger.Info("Flow: " + step);
        }
    }
}
