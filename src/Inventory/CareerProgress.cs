using System.Collections.Generic;

namespace Inventory
{
    /// <summary>
    /// The role's progress through the career chapters, as their plays graded them: per chapter,
    /// whether it was cleared and the stars got against the stars it offers; and the chapter
    /// played last. Elite play is not played by this client (no request asks for it).
    /// </summary>
    public class CareerProgress
    {
        /// <summary>
        /// The progress of one chapter.
        /// </summary>
        public class ChapterProgress
        {
            public bool Cleared;

            public int Stars;

            public int MaxStars;

            /// <summary>
            /// Set when the last play completed the chapter and its award is still to be shown.
            /// </summary>
            public bool AwardPending;

            /// <summary>
            /// Whether the chapter's completion award is to be shown.
            /// </summary>
            public bool IsAwardPending()
            {
                return AwardPending;
            }
        }

        private static CareerProgress instance = new CareerProgress();

        private Dictionary<int, ChapterProgress> chapters = new Dictionary<int, ChapterProgress>();

        private ChapterProgress current = new ChapterProgress();

        public static CareerProgress GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// The chapter played last.
        /// </summary>
        public ChapterProgress GetLastPlayed()
        {
            return current;
        }

        /// <summary>
        /// Whether the chapter was cleared, in elite play or in normal play.
        /// </summary>
        public bool IsCleared(int chapterId, bool elite)
        {
            ChapterProgress progress;
            return !elite && chapters.TryGetValue(chapterId, out progress) && progress.Cleared;
        }

        /// <summary>
        /// The stars of the chapter: got (true) or offered (false), in elite play or in normal
        /// play. A chapter not yet played has none got, and -1 offered, as its stars are not
        /// known yet.
        /// </summary>
        public int GetStars(int chapterId, bool got, bool elite)
        {
            ChapterProgress progress;
            if (elite || !chapters.TryGetValue(chapterId, out progress))
            {
                return got ? 0 : -1;
            }
            return got ? progress.Stars : progress.MaxStars;
        }

        /// <summary>
        /// A play of the chapter reached the grade (0 for none): a grade clears it, its stars are
        /// the best grade got of the grades it offers, and its award is pending when this play
        /// cleared it first. It becomes the chapter played last.
        /// </summary>
        public void Played(int chapterId, int grade)
        {
            if (!chapters.TryGetValue(chapterId, out current))
            {
                current = new ChapterProgress();
                chapters[chapterId] = current;
            }
            Metadata.SubChapterTemplate template = GetTemplate(chapterId);
            current.MaxStars = template != null && template.grades != null ? template.grades.Length : 0;
            current.AwardPending = grade > 0 && !current.Cleared;
            current.Cleared |= grade > 0;
            current.Stars = System.Math.Max(current.Stars, grade);
        }
    
        /// <summary>
        /// The template of a sub-chapter, or null when there is none with that id.
        /// </summary>
        public Metadata.SubChapterTemplate GetTemplate(int chapterId)
        {
            return Metadata.Template.GetValue(chapterId) as Metadata.SubChapterTemplate;
        }
    }
}
