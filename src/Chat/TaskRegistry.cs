using System.Collections.Generic;

/// <summary>
/// The tasks of the role, by task id.
/// </summary>
public class TaskRegistry
{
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
}
