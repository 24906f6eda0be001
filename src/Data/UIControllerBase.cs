using System.Collections;

namespace Data
{
    /// <summary>
    /// Base of every UI controller: it has a name in UIControllerManager, loads its view once through
    /// LoadView, knows whether a view is bound, and unregisters its events when released.
    /// </summary>
    public class UIControllerBase
    {
        private string _name;
        private UnityEngine.Coroutine _loading;

        /// <summary>
        /// Set by the controller when its view root binds (true) or goes away (false).
        /// </summary>
        protected bool hasView;

        public UIControllerBase(string name)
        {
            _name = name;
        }

        public string GetName()
        {
            return _name;
        }

        public bool isReady { get; private set; }

        /// <summary>
        /// The routine that loads the controller's view; null when there is nothing to load.
        /// </summary>
        public virtual IEnumerator LoadView()
        {
            return null;
        }

        /// <summary>
        /// Starts the load once, and returns a routine that waits until it is done.
        /// </summary>
        public IEnumerator Load()
        {
            if (_loading == null)
            {
                _loading = Game.StartCoroutine(_Loading());
            }
            return _WaitForLoad();
        }

        private IEnumerator _Loading()
        {
            IEnumerator routine = LoadView();
            if (routine != null)
            {
                yield return routine;
            }
            isReady = true;
        }

        private IEnumerator _WaitForLoad()
        {
            while (!isReady)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Unregisters the controller's message and event handlers.
        /// </summary>
        public virtual void UnregisterEvents()
        {
        }

        /// <summary>
        /// Unregisters the handlers; a later Load loads the view again.
        /// </summary>
        public void Release()
        {
            UnregisterEvents();
            _loading = null;
            isReady = false;
        }
    }
}
