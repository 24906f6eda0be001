namespace Chat
{
    using Data;

    /// <summary>
    /// The career chapters screen's controller: it is open on the chapter list or on a chapter, and opens on a chapter, sub-chapter and stage (-1 for none).
    /// </summary>
    public class ChapterController : UIControllerBase
    {
        private bool chapterListShown;

        private bool chapterShown;

        private int chapterId = -1;

        private int subChapterId = -1;

        private int stageId = -1;

        public ChapterController(string name) : base(name)
        {
        }

        /// <summary>
        /// Whether the chapter list is open.
        /// </summary>
        public bool d()
        {
            return chapterListShown;
        }

        /// <summary>
        /// Whether a chapter is open.
        /// </summary>
        public bool c()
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
        public void f()
        {
            chapterListShown = false;
            chapterShown = false;
        }

        /// <summary>
        /// Opens the screen on a chapter, or on the chapter list when the chapter is -1.
        /// </summary>
        public void a(int chapter, int subChapter, int stage)
        {
            chapterId = chapter;
            subChapterId = subChapter;
            stageId = stage;
            chapterShown = chapter >= 0;
            chapterListShown = !chapterShown;
        }
    }
}
