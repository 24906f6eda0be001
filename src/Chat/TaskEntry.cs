using App.Avatars;

/// <summary>
/// One task the role holds: its id and its state, told by element (Air: completed, Water: new,
/// Earth: in progress).
/// </summary>
public class TaskEntry
{
    private int id;

    private Element state;

    public TaskEntry(int id, Element state)
    {
        this.id = id;
        this.state = state;
    }

    public int GetId()
    {
        return id;
    }

    public Element GetState()
    {
        return state;
    }

    /// <summary>
    /// The task and its state as the screens list it: "Task id: state".
    /// </summary>
    public string Describe()
    {
        string text = state == Element.Air ? "completed" : state == Element.Earth ? "in progress" : "new";
        return "Task " + id + ": " + text;
    }
}
