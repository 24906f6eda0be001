using System.Collections.Generic;

namespace Inventory
{
    /// <summary>
    /// The role's progress through the career chapters: per chapter, whether it was cleared in
    /// normal and elite play and the stars got against the stars it offers; and the chapter
    /// being played.
    /// </summary>
    public class CareerProgress
    {
        /// <summary>
        /// The progress of one chapter.
        /// </summary>
        public class ChapterProgress
        {
            public bool NormalCleared;

            public bool EliteCleared;

            public int NormalStars;

            public int EliteStars;

            public int NormalMaxStars;

            public int EliteMaxStars;

            /// <summary>
            /// Set when the last play completed the chapter and its award is still to be shown.
            /// </summary>
            public bool AwardPending;

            /// <summary>
            /// Whether the chapter's completion award is to be shown.
            /// </summary>
            public bool o()
            {
                return AwardPending;
            }
        }

        private static CareerProgress instance = new CareerProgress();

        private Dictionary<int, ChapterProgress> chapters = new Dictionary<int, ChapterProgress>();

        private ChapterProgress current = new ChapterProgress();

        public static CareerProgress c()
        {
            return instance;
        }

        /// <summary>
        /// The chapter being played.
        /// </summary>
        public ChapterProgress b()
        {
            return current;
        }

        /// <summary>
        /// Whether the chapter was cleared, in elite play or in normal play.
        /// </summary>
        public bool a(int chapterId, bool elite)
        {
            ChapterProgress progress;
            if (!chapters.TryGetValue(chapterId, out progress))
            {
                return false;
            }
            return elite ? progress.EliteCleared : progress.NormalCleared;
        }

        /// <summary>
        /// The stars of the chapter: got (true) or offered (false), in elite play or in normal
        /// play. A chapter not yet played has none got, and -1 offered, as its stars are not
        /// known yet.
        /// </summary>
        public int d(int chapterId, bool got, bool elite)
        {
            ChapterProgress progress;
            if (!chapters.TryGetValue(chapterId, out progress))
            {
                return got ? 0 : -1;
            }
            if (elite)
            {
                return got ? progress.EliteStars : progress.EliteMaxStars;
            }
            return got ? progress.NormalStars : progress.NormalMaxStars;
        }
    
        /// <summary>
        /// The template of a sub-chapter, or null when there is none with that id.
        /// </summary>
        public Metadata.SubChapterTemplate t(int chapterId)
        {
            return Metadata.Template.GetValue(chapterId) as Metadata.SubChapterTemplate;
        }
    }
}
