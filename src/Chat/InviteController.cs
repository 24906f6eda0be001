using System.Collections;
using App.Transforms;
using Chat;

/// <summary>
/// Controller of the friend picker: Open() opens it for a pose and for one or several friends, and the
/// picker hands the chosen friends to OnFriendsChosen, which passes them to the onChosen callback that
/// the opener set.
/// </summary>
public class InviteController : Data.UIControllerBase
{
    public delegate void FriendsChosen(long[] ids, string[] names);

    /// <summary>
    /// Gets the friends chosen; set by the opener after Open().
    /// </summary>
    public FriendsChosen onChosen;

    private Stance stance;

    private bool multiSelect;

    public InviteController(string name)
        : base(name)
    {
    }

    /// <summary>
    /// Fetches the picker's package, then assembles its screen.
    /// </summary>
    public override IEnumerator LoadView()
    {
        yield return Game.StartCoroutine(InterfaceBundle.LoadLevel("UIInviteRoot", false));

        yield return Game.StartCoroutine(InterfaceBundle.LoadLevel("UIInviteRoot"));
    }

    /// <summary>
    /// Opens the picker; a callback left by an earlier opener is dropped.
    /// </summary>
    public void Open(Stance stance, bool multiSelect)
    {
        this.stance = stance;
        this.multiSelect = multiSelect;
        onChosen = null;
        Game.StartCoroutine(Load());
    }

    /// <summary>
    /// The picker's answer: without multiple choice only the first friend is passed on.
    /// </summary>
    public void OnFriendsChosen(long[] ids, string[] names)
    {
        if (!multiSelect && ids.Length > 1)
        {
            ids = new long[] { ids[0] };
            names = new string[] { names[0] };
        }
        if (onChosen != null)
        {
            onChosen(ids, names);
        }
    }
}
