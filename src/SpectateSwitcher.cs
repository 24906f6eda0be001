using UnityEngine;
using App.Avatars;

/// <summary>
/// The spectate button of the waiting room's start dialogs: it carries a spectate label and a join
/// label, and shows the one that fits the current user, join for a spectator (identity Ok) and
/// spectate for a player, as the guest's button of the normal start dialog does.
/// </summary>
public class SpectateSwitcher
{
    private GameObject _spectateLabel;
    private GameObject _joinLabel;

    public SpectateSwitcher(GameObject button, string spectateLabelName, string joinLabelName)
    {
        if (button != null)
        {
            Transform spectate = button.transform.Find(spectateLabelName);
            Transform join = button.transform.Find(joinLabelName);
            _spectateLabel = spectate == null ? null : spectate.gameObject;
            _joinLabel = join == null ? null : join.gameObject;
        }
    }

    public void refresh()
    {
        bool spectator = GameSession.Instance().GetIdentity() == Response.Ok;
        if (_joinLabel != null)
        {
            NGUITools.SetActive(_joinLabel, spectator);
        }
        if (_spectateLabel != null)
        {
            NGUITools.SetActive(_spectateLabel, !spectator);
        }
    }
}
