/*
 * Keeps the hint's text and visibility even while no view exists: Show records them and starts
 * loading the view when none is registered, and Register, called with the root, refreshes it so it
 * picks up state set before it existed. The root reads IsShow and GetHintText when it refreshes.
 */
using System.Collections;
using App;

namespace Data
{
    /// <summary>
    /// Controller of the connecting hint: a modal text shown while the game waits, by its root
    /// UIWaitingHintRoot.
    /// </summary>
    public class WaitingHintController : UIControllerBase
    {
        private UIWaitingHintRoot _root;
        private bool _isShow;
        private string _hintText = string.Empty;

        public WaitingHintController(string name) : base(name)
        {
        }

        public override IEnumerator LoadView()
        {
            return UIComponentLoader.GetInstance().Load(typeof(UIWaitingHintRoot));
        }

        public void Register(UIWaitingHintRoot root)
        {
            _root = root;
            // A null root marks the view as gone, so the next Show starts loading it again.
            hasView = root != null;
            _Refresh();
        }

        public bool IsShow()
        {
            return _isShow;
        }

        public string GetHintText()
        {
            return _hintText;
        }

        public void Show(string hintText)
        {
            _hintText = hintText;
            _isShow = true;
            if (!hasView)
            {
                Game.StartCoroutine(Load());
            }
            _Refresh();
        }

        public void Hide()
        {
            _isShow = false;
            _Refresh();
        }

        private void _Refresh()
        {
            if (_root != null)
            {
                _root.RefreshUI();
            }
        }
    }
}
