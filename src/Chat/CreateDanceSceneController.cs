namespace Chat
{
    using System.Collections;
    using App;
    using Data;
    using Inventory;
    using Metadata;

    /// <summary>
    /// The dance scene creation screen's controller: the room owner's choice of the room's mode and music,
    /// sent to the server, which tells every member the room as it is then.
    /// </summary>
    public class CreateDanceSceneController : UIControllerBase
    {
        private UICreateDanceSceneRoot _root;

        public CreateDanceSceneController(string name) : base(name)
        {
        }

        /// <summary>
        /// Loads the screen and shows it; closed, a later load shows it again.
        /// </summary>
        public override IEnumerator LoadView()
        {
            yield return Game.StartCoroutine(UIComponentLoader.GetInstance().Load(typeof(UICreateDanceSceneRoot)));
            if (_root != null)
            {
                _root.Show(true);
            }
        }

        public void SetRoot(UICreateDanceSceneRoot root)
        {
            _root = root;
            hasView = _root != null;
        }

        public void ChooseMode(GameMode mode)
        {
            RequestSender.SendChooseMode(mode);
        }

        public void ChooseMusic(int musicId)
        {
            RequestSender.SendChooseMusic(musicId, 0, 0);
        }

        public void Close()
        {
            if (_root != null)
            {
                _root.Show(false);
            }
            Release();
        }
    }
}
