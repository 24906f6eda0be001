using UnityEngine;
using App.Avatars;

/// <summary>
/// The team picker of the waiting room: one button for each team, "Button_team" and the team's
/// number; a click hands the team to the callback given to ShowDialog and closes the picker.
/// </summary>
public class UIWaitingRoomChooseTeam : MBDlgBase
{
    public delegate void TeamChosen(Layer team);

    private TeamChosen _onChosen;

    protected override void OnPostInit()
    {
        foreach (Layer team in System.Enum.GetValues(typeof(Layer)))
        {
            GameObject button = GetDlgItem("Button_team" + (int)team);
            if (button != null)
            {
                Layer chosen = team;
                UIEventListener.Get(button).onClick += delegate(GameObject go) { OnChoose(chosen); };
            }
        }
        GameObject close = GetDlgItem("Button_close");
        if (close != null)
        {
            UIEventListener.Get(close).onClick += delegate(GameObject go) { Show(false); };
        }
        Show(false);
    }

    /// <summary>
    /// Opens the picker; the team chosen goes to onChosen.
    /// </summary>
    public void ShowDialog(TeamChosen onChosen)
    {
        _onChosen = onChosen;
        DoModal();
    }

    private void OnChoose(Layer team)
    {
        Show(false);
        if (_onChosen != null)
        {
            _onChosen(team);
        }
    }
}
