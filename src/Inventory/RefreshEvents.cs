using System;

namespace Inventory
{
    /// <summary>
    /// The liveness (daily activity) events: liveness points of an entry changed, a task changed,
    /// an award changed, or everything is to be read again.
    /// </summary>
    public static class RefreshEvents
    {
        private static Action<int> livenessChanged;

        private static Action<int> taskChanged;

        private static Action<int> awardChanged;

        private static Action refreshed;

        public static void AddLivenessListener(Action<int> listener)
        {
            livenessChanged += listener;
        }

        public static void RemoveLivenessListener(Action<int> listener)
        {
            livenessChanged -= listener;
        }

        public static void AddListener(Action<int> listener)
        {
            taskChanged += listener;
        }

        public static void RemoveListener(Action<int> listener)
        {
            taskChanged -= listener;
        }

        public static void AddAwardListener(Action<int> listener)
        {
            awardChanged += listener;
        }

        public static void RemoveAwardListener(Action<int> listener)
        {
            awardChanged -= listener;
        }

        public static void AddListener(Action listener)
        {
            refreshed += listener;
        }

        public static void RemoveListener(Action listener)
        {
            refreshed -= listener;
        }

        /// <summary>
        /// A task changed: its listeners redraw it.
        /// </summary>
        public static void OnTaskChanged(int id)
        {
            if (taskChanged != null)
            {
                taskChanged(id);
            }
        }

        /// <summary>
        /// Entering a world, or the tasks read anew: the listeners read everything again.
        /// </summary>
        public static void RefreshAll()
        {
            if (refreshed != null)
            {
                refreshed();
            }
        }
    }
}
