namespace Chat
{
    using System;
    using App;
    using Data;
    using Inventory;
    using UnityEngine;

    /// <summary>
    /// The task screen's controller: it opens on a task (0 for the first), shows the role's tasks
    /// from the TaskRegistry and sends the task requests for the task it is on.
    /// </summary>
    public class TaskController : UIControllerBase
    {
        private UITaskRoot root;

        private int taskId;

        public TaskController(string name) : base(name)
        {
            RefreshEvents.AddListener(new Action<int>(OnTaskChanged));
            RefreshEvents.AddListener(new Action(Refresh));
        }

        public override void UnregisterEvents()
        {
            RefreshEvents.RemoveListener(new Action<int>(OnTaskChanged));
            RefreshEvents.RemoveListener(new Action(Refresh));
        }

        /// <summary>
        /// Shows or hides the task screen, on the task of that id (0 for the first).
        /// </summary>
        public void Show(bool show, int task)
        {
            if (show)
            {
                taskId = task;
                UIComponentLoader.GetInstance().Load(typeof(UITaskRoot), delegate(Component component) { root.Show(true); });
            }
            else if (root != null)
            {
                root.Show(false);
            }
        }

        /// <summary>
        /// Whether the task screen is shown.
        /// </summary>
        public bool IsShown()
        {
            return root != null && root.Visible;
        }

        public void SetRoot(UITaskRoot taskRoot)
        {
            root = taskRoot;
            hasView = root != null;
        }

        /// <summary>
        /// The task the screen is on: the one it was opened on while the role holds it, else the
        /// first; 0 when the role holds none.
        /// </summary>
        public int GetTaskId()
        {
            if (!TaskRegistry.GetInstance().GetTasks().ContainsKey(taskId))
            {
                taskId = 0;
                foreach (int id in TaskRegistry.GetInstance().GetTasks().Keys)
                {
                    if (taskId == 0 || id < taskId)
                    {
                        taskId = id;
                    }
                }
            }
            return taskId;
        }

        /// <summary>
        /// Moves the screen to the task after the one it is on, in id order, or back to the first.
        /// </summary>
        public void NextTask()
        {
            int current = GetTaskId();
            int next = 0;
            foreach (int id in TaskRegistry.GetInstance().GetTasks().Keys)
            {
                if (id > current && (next == 0 || id < next))
                {
                    next = id;
                }
            }
            taskId = next;
            Refresh();
        }

        public void ObtainTask()
        {
            RequestSender.SendObtainTask(GetTaskId());
        }

        public void DeleteTask()
        {
            RequestSender.SendDeleteTask(GetTaskId());
        }

        public void ObtainTaskReward()
        {
            RequestSender.SendObtainTaskReward(GetTaskId());
        }

        private void OnTaskChanged(int id)
        {
            Refresh();
        }

        private void Refresh()
        {
            if (root != null)
            {
                root.UpdateInfo();
            }
        }
    }
}
