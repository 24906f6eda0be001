namespace Chat
{
    using Data;

    /// <summary>
    /// The task screen's controller: it opens on a task (0 for the list).
    /// </summary>
    public class TaskController : UIControllerBase
    {
        private bool shown;

        private int taskId;

        public TaskController(string name) : base(name)
        {
        }

        /// <summary>
        /// Shows or hides the task screen, on the task of that id (0 for the list).
        /// </summary>
        public void a(bool show, int task)
        {
            shown = show;
            taskId = task;
        }

        /// <summary>
        /// Whether the task screen is shown.
        /// </summary>
        public bool d()
        {
            return shown;
        }
    }
}
