// Stand-in for the game server's role progress: the tasks each role holds (a new role is given every
// shipped task template as a new task), its VIP state and its level, with the notices its client hears.
// Its rule: when a role's round ends (its room's scores are sent), its tasks in progress are done and it goes
// up a level.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using LANRAREL;
using LANRAREL.IO;
using LANRAREL.Rpcdata;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>A task's states as the client reads them (App.Avatars.Element); Dropped: not held.</summary>
        public const int TaskDropped = 0, TaskNew = 1, TaskInProgress = 2, TaskCompleted = 3;

        /// <summary>The data folder whose shipped templates the server reads: the repo's assets/ by default.</summary>
        public string DataFolder = FindAssets();

        private void AddProgressAnswers()
        {
            Answer<GetTaskInfo>(GetTaskInfo.COMMAND_TYPE, OnGetTaskInfo);
            Answer<ObtainTask>(ObtainTask.COMMAND_TYPE, (session, request) => ChangeTask(session, request.taskid, TaskNew, TaskInProgress));
            Answer<DeleteTask>(DeleteTask.COMMAND_TYPE, (session, request) => ChangeTask(session, request.taskid, TaskInProgress, TaskDropped));
            Answer<ObtainTaskReward>(ObtainTaskReward.COMMAND_TYPE, (session, request) => ChangeTask(session, request.taskid, TaskCompleted, TaskDropped));
        }

        private static string FindAssets()
        {
            for (DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "assets"))) return Path.Combine(dir.FullName, "assets");
            return "assets";
        }

        /// <summary>The role's tasks by id, given on first use.</summary>
        private SortedDictionary<int, int> TasksOf(Role role)
        {
            if (role.Tasks == null)
            {
                role.Tasks = new SortedDictionary<int, int>();
                foreach (KeyValuePair<int, JsonElement> template in templates)
                {
                    if (template.Value.GetProperty("type").GetString() == "TaskTemplate")
                    {
                        role.Tasks[template.Key] = TaskNew;
                    }
                }
            }
            return role.Tasks;
        }

        private void OnGetTaskInfo(Session session, GetTaskInfo request)
        {
            GetTaskInfo_Re answer = new GetTaskInfo_Re { retcode = session.Role == null ? Failed : 0 };
            if (session.Role != null)
            {
                foreach (KeyValuePair<int, int> task in TasksOf(session.Role))
                {
                    answer.tasks.Add(new GPair { key = task.Key, value = task.Value });
                }
            }
            session.Send(answer);
        }

        /// <summary>Moves the role's task to the next state when it is in the one the request needs; either
        /// way the client is told where the task stands.</summary>
        private void ChangeTask(Session session, int taskId, int from, int to)
        {
            if (session.Role == null)
            {
                return;
            }
            SortedDictionary<int, int> tasks = TasksOf(session.Role);
            int state;
            if (!tasks.TryGetValue(taskId, out state))
            {
                state = TaskDropped;
            }
            else if (state == from)
            {
                state = to;
                if (to == TaskDropped)
                {
                    tasks.Remove(taskId);
                }
                else
                {
                    tasks[taskId] = to;
                }
            }
            session.Send(new VaryTaskNotify { taskid = taskId, state = state });
        }

        /// <summary>The role's round ended: its tasks in progress are done and it goes up a level.</summary>
        private void EndRound(Role role)
        {
            foreach (int taskId in new List<int>(TasksOf(role).Keys))
            {
                FinishTask(role, taskId);
            }
            LevelUp(role);
        }

        /// <summary>The role's task in progress is done: its reward waits to be taken.</summary>
        public void FinishTask(Role role, int taskId)
        {
            lock (State)
            {
                SortedDictionary<int, int> tasks = TasksOf(role);
                if (tasks.ContainsKey(taskId) && tasks[taskId] == TaskInProgress)
                {
                    tasks[taskId] = TaskCompleted;
                    SendTo(role, new FinishTaskNotify { taskid = taskId });
                }
            }
        }

        /// <summary>The role reaches its next level.</summary>
        public void LevelUp(Role role)
        {
            lock (State)
            {
                role.Level++;
                SendTo(role, new PlayerLevelUp { level = role.Level });
            }
        }

        /// <summary>What the client hears of its role once the connection plays it: the VIP state.</summary>
        private void SendRoleNotices(Session session)
        {
            if (session.Role != null)
            {
                session.Send(new PlayerVIPInfoUpdate { viplevel = session.Role.VipLevel, awards = session.Role.VipAwards });
            }
        }

        /// <summary>Sends to every connection that plays the role.</summary>
        private void SendTo(Role role, Protocol p)
        {
            SendToRoles(r => r == role, p);
        }
    }
}
