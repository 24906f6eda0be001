namespace Chat
{
    using System.Collections;
    using App;
    using Data;
    using Inventory;

    /// <summary>
    /// The career chapters screen's controller: it is open on the chapter list or on a chapter, and opens on a chapter, sub-chapter and stage (-1 for none).
    /// A stage chosen is sent to the server (SendStageSelect, or a room made for it).
    /// </summary>
    public class ChapterController : UIControllerBase
    {
        private bool chapterListShown;

        private bool chapterShown;

        private int chapterId = -1;

        private int subChapterId = -1;

        private int stageId = -1;

        private UIChapterRoot _root;

        public ChapterController(string name) : base(name)
        {
        }

        /// <summary>
        /// Loads the screen and shows it; closed, a later load shows it again.
        /// </summary>
        public override IEnumerator LoadView()
        {
            yield return Game.StartCoroutine(UIComponentLoader.GetInstance().Load(typeof(UIChapterRoot)));
            if (_root != null)
            {
                _root.Show(true);
            }
        }

        public void SetRoot(UIChapterRoot root)
        {
            _root = root;
            hasView = _root != null;
        }

        /// <summary>
        /// Whether the chapter list is open.
        /// </summary>
        public bool IsChapterListShown()
        {
            return chapterListShown;
        }

        /// <summary>
        /// Whether a chapter is open.
        /// </summary>
        public bool IsChapterShown()
        {
            return chapterShown;
        }

        /// <summary>
        /// The sub-chapter the screen opened on, -1 for none.
        /// </summary>
        public int GetSubChapterId()
        {
            return subChapterId;
        }

        /// <summary>
        /// Closes the screen.
        /// </summary>
        public void Close()
        {
            chapterListShown = false;
            chapterShown = false;
            if (_root != null)
            {
                _root.Show(false);
            }
            Release();
        }

        /// <summary>
        /// Opens the screen on a chapter, or on the chapter list when the chapter is -1.
        /// </summary>
        public void Open(int chapter, int subChapter, int stage)
        {
            chapterId = chapter;
            subChapterId = subChapter;
            stageId = stage;
            chapterShown = chapter >= 0;
            chapterListShown = !chapterShown;
            Game.StartCoroutine(Load());
        }

        /// <summary>
        /// Plays a sub-chapter's stage: the screen closes and the server starts its dance, alone
        /// (single), or with the room's players when others are in the room (multi). Outside a room,
        /// a room is made for the single stage (its zone), which the room's start begins.
        /// </summary>
        public void SelectStage(int stage)
        {
            subChapterId = stage;
            stageId = stage;
            Close();
            if (GameLoop.Current() == null)
            {
                RequestSender.SendRoomCreateAuto(string.Empty, string.Empty, 0, WaitHallController.Hall, stage, App.Avatars.Zone.South);
                return;
            }
            RequestSender.SendStageSelect(stage, App.Avatars.RoleRoster.Instance().GetPlayers().Count > 1);
        }
    }
}
