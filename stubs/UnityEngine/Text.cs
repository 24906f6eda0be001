// Stand-in for UnityEngine.UI.Text, the text widget of Unity's UI system. The game's files only
// name it, so it has no members of its own.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
    }
}
