using System.Collections.Generic;
using System.Text;
using App;
using App.Avatars;
using Inventory;
using LANRAREL;
using LANRAREL.Rpcdata;

/// <summary>
/// The tasks of the role, by task id, as the server tells them: its answer to GetTaskInfo, then its
/// task notices. Each change is told through RefreshEvents (a task changed, or everything read again).
/// </summary>
public class TaskRegistry
{
    private const string Tag = "TaskRegistry";

    private static TaskRegistry instance = new TaskRegistry();

    private Dictionary<int, TaskEntry> tasks = new Dictionary<int, TaskEntry>();

    public static TaskRegistry GetInstance()
    {
        return instance;
    }

    public Dictionary<int, TaskEntry> GetTasks()
    {
        return tasks;
    }

    public void Clear()
    {
        tasks.Clear();
    }

    /// <summary>
    /// Asks the server for the role's tasks; its answer and its later task notices fill the registry.
    /// </summary>
    public void Request()
    {
        MessageDispatcher.AddCommandHandler(Tag, GetTaskInfo_Re.COMMAND_TYPE, MessageDispatcher.BaseLimit, OnTaskInfo);
        MessageDispatcher.AddCommandHandler(Tag, VaryTaskNotify.COMMAND_TYPE, MessageDispatcher.BaseLimit, OnTaskVaried);
        MessageDispatcher.AddCommandHandler(Tag, FinishTaskNotify.COMMAND_TYPE, MessageDispatcher.BaseLimit, OnTaskFinished);
        CommandSender.Send(new GetTaskInfo());
    }

    /// <summary>
    /// The tasks a line each, in id order: "Task id: state".
    /// </summary>
    public string Describe()
    {
        List<int> ids = new List<int>(tasks.Keys);
        ids.Sort();
        StringBuilder text = new StringBuilder();
        foreach (int id in ids)
        {
            if (text.Length > 0)
            {
                text.Append('\n');
            }
            text.Append(tasks[id].Describe());
        }
        return text.ToString();
    }

    private bool OnTaskInfo(Command command)
    {
        GetTaskInfo_Re answer = (GetTaskInfo_Re)command;
        if (answer.retcode == 0)
        {
            tasks.Clear();
            foreach (GPair task in answer.tasks)
            {
                tasks[task.key] = new TaskEntry(task.key, (Element)task.value);
            }
            RefreshEvents.RefreshAll();
        }
        return false;
    }

    private bool OnTaskVaried(Command command)
    {
        VaryTaskNotify notice = (VaryTaskNotify)command;
        SetState(notice.taskid, (Element)notice.state);
        return false;
    }

    private bool OnTaskFinished(Command command)
    {
        SetState(((FinishTaskNotify)command).taskid, Element.Air);
        return false;
    }

    /// <summary>
    /// Fire: the role holds the task no more.
    /// </summary>
    private void SetState(int id, Element state)
    {
        if (state == Element.Fire)
        {
            tasks.Remove(id);
        }
        else
        {
            tasks[id] = new TaskEntry(id, state);
        }
        RefreshEvents.OnTaskChanged(id);
    }
}
