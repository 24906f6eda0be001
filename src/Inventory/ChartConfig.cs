using App.Avatars;

namespace Inventory
{
    /// <summary>
    /// The chart the game is set to. Its shape tells the login world which login to show: Circle is the
    /// game's own login, any other the platform's start page.
    /// </summary>
    public class ChartConfig
    {
        public class ScenarioStep {}
        public class ChartPayload {}
        private static ChartConfig _current = new ChartConfig();

        private Shape _shape = Shape.Circle;

        public static ChartConfig GetCurrent()
        {
            return _current;
        }

        public Shape GetShape()
        {
            return _shape;
        }
    }
}
