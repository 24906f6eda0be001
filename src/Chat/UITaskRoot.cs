/*
 * Builds the task dialog and registers with the TaskController, which holds the current task ID
 * and performs the obtain, delete, reward and next requests. UpdateInfo runs on every show and
 * redraws the registry's description, the current task's description and the one action button the
 * task's state allows.
 */
using App.Avatars;
using Chat;
using Data;
using UnityEngine;

/// <summary>
/// Root of the task screen: the role's tasks, the one the screen is on, and the request that fits
/// its state (take a new task, drop one in progress, take a completed one's reward).
/// </summary>
public class UITaskRoot : MBRootBase
{
    private MBDlgBase _dialog;
    private UILabel _labelTasks;
    private UILabel _labelTask;
    private GameObject _buttonObtain;
    private GameObject _buttonDelete;
    private GameObject _buttonReward;
    private TaskController _controller;

    protected override void OnPreInit()
    {
        _dialog = CreateDialog<MBDlgBase>("dialog_task").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _controller = UIControllerProvider.GetTaskController();
        _labelTasks = _dialog.GetDlgItem<UILabel>("Label_tasks");
        _labelTask = _dialog.GetDlgItem<UILabel>("Label_task");
        _buttonObtain = _dialog.GetDlgItem("Button_obtain");
        _buttonDelete = _dialog.GetDlgItem("Button_delete");
        _buttonReward = _dialog.GetDlgItem("Button_reward");
        UIEventListener.Get(_buttonObtain).onClick = delegate(GameObject go) { _controller.ObtainTask(); };
        UIEventListener.Get(_buttonDelete).onClick = delegate(GameObject go) { _controller.DeleteTask(); };
        UIEventListener.Get(_buttonReward).onClick = delegate(GameObject go) { _controller.ObtainTaskReward(); };
        _dialog.GetEventHandler("Button_next").onClick = delegate(GameObject go) { _controller.NextTask(); };
        // Close only hides the dialog, through Show.
        _dialog.GetEventHandler("Button_close").onClick = delegate(GameObject go) { Show(false); };
        // Each show redraws from the registry, so the screen reflects changes made while it was
        // hidden.
        _dialog.EventDialogShow = delegate(MBDlgBase dlg) { UpdateInfo(); };
        _controller.SetRoot(this);
    }

    void OnDestroy()
    {
        if (_controller != null)
        {
            // Unbinds so the controller stops calling a destroyed root.
            _controller.SetRoot(null);
        }
    }

    public bool Visible
    {
        get { return _dialog.IsShow(); }
    }

    public void Show(bool show)
    {
        _dialog.Show(show);
    }

    public void UpdateInfo()
    {
        TaskEntry task;
        // If the controller's ID is not in the registry, task stays null: the task label is empty
        // and all three buttons are hidden.
        TaskRegistry.GetInstance().GetTasks().TryGetValue(_controller.GetTaskId(), out task);
        _labelTasks.text = TaskRegistry.GetInstance().Describe();
        _labelTask.text = task == null ? string.Empty : task.Describe();
        // Each button matches one state (Water, Earth or Air), so at most one is shown, and any
        // other state shows none.
        NGUITools.SetActive(_buttonObtain, task != null && task.GetState() == Element.Water);
        NGUITools.SetActive(_buttonDelete, task != null && task.GetState() == Element.Earth);
        NGUITools.SetActive(_buttonReward, task != null && task.GetState() == Element.Air);
    }
}
