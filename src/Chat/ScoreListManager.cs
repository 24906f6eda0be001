/*
 * Shows the scores after each dance. The constructor creates and registers four score-list
 * controllers and the career award controller. OnMusicEnd stores the server's scores, grades
 * career stages and starts the ShowScores coroutine. SetVisible chooses the list by zone and
 * lovers mode, and each list calls FillScores to receive the rows. CanClose holds a stage's list
 * until its award is no longer pending.
 */
using System.Collections;
using System.Collections.Generic;
using Metadata;
using App;
using App.Avatars;
using Config = Metadata.Config;

namespace Chat
{
    class ScoreListManager :  Data.UIControllerBase
    {
        NormalScoreListController UINormalScoreListController;
        LoversScoreListController UILoversScoreListController;
        MultiStageScoreListController UIMultiStageScoreListController;
        SingleStageScoreListController UISingleStageScoreListController;
		/// <summary>
		/// Read once, when the manager is constructed.
		/// </summary>
		DialogWaitConfig waitConfig = Config.Item<DialogWaitConfig>();

        /// <summary>
        /// The dancers' scores of the last dance, the highest first, and the list that shows them.
        /// </summary>
        List<Data.PlayerDanceScoreItem> scores = new List<Data.PlayerDanceScoreItem>();
        /// <summary>
        /// Set by FillScores; ShowScores watches it to learn when the player closes the list.
        /// </summary>
        MBDlgBase shownList;

        /// <summary>
        /// The grade of a career stage's sub-chapter, -1 after a room's dance.
        /// </summary>
        int grade = -1;
          
        public ScoreListManager(string name)
            :base(name)
        {
            UINormalScoreListController = new NormalScoreListController("UINormalScoreListController");
            UIControllerManager.AddUIController(UINormalScoreListController);

            UILoversScoreListController = new LoversScoreListController("UILoversScoreListController");
            UIControllerManager.AddUIController(UILoversScoreListController);

            UIMultiStageScoreListController = new MultiStageScoreListController("UIMultiStageScoreListController");
            UIControllerManager.AddUIController(UIMultiStageScoreListController);

            UISingleStageScoreListController = new SingleStageScoreListController("UISingleStageScoreListController");
            UIControllerManager.AddUIController(UISingleStageScoreListController);

            // Registered under the name that both stage-list controllers use to look it up.
            UIControllerManager.AddUIController(new CareerCompleteAwardController("UICareerCompleteAwardController"));
        }

        public void SetVisible(bool isShow)
        {
            // The zone is checked before lovers mode: South uses the single-stage list, West the
            // multi-stage list, then lovers mode, and anything else the normal list.
            if (GameSession.Instance().GetZone() == Zone.South)
            {
                UISingleStageScoreListController.SetSingleVisible(isShow);
            }
            else if (GameSession.Instance().GetZone() == Zone.West)
            {
                UIMultiStageScoreListController.SetVisible(isShow);
            }
            else if (GameOptions.GetInstance().GetIsLoversMode())
            {
                UILoversScoreListController.SetLoversVisible(isShow);
            }
            else
            {
                UINormalScoreListController.SetNormalVisible(isShow);
            }
        }

        /// <summary>
        /// The dance's music ended for every dancer: the server's scores are kept and the list shows them.
        /// </summary>
        public static bool OnMusicEnd(LANRAREL.Command command)
        {
            // Static so it can serve as a command handler; it reaches the instance through the
            // provider.
            ScoreListManager manager = Data.UIControllerProvider.GetScoreListController();
            manager.scores.Clear();
            foreach (LANRAREL.Rpcdata.PlayerDanceScore score in ((LANRAREL.MusicEnd)command).scores)
            {
                manager.scores.Add(new Data.PlayerDanceScoreItem(score));
            }
            // Reset so that a dance that is not a stage shows no grade.
            manager.grade = -1;
            if (GameSession.Instance().IsStage())
            {
                manager.Grade(((LANRAREL.MusicEnd)command).scores);
            }
            Game.StartCoroutine(manager.ShowScores());
            return true;
        }

        /// <summary>
        /// The list shows for its wait time, until the player closes it or until the room's next dance
        /// starts; once it may close (no award pending), the play room is left for the waiting room, unless
        /// the next dance left it.
        /// </summary>
        IEnumerator ShowScores()
        {
            // The play room at the start, compared later to notice that the next dance has begun.
            PlayRoomWorld round = PlayRoomWorld.Current();
            // Cleared so that a list from an earlier dance cannot end the wait before the new list
            // calls FillScores.
            shownList = null;
            SetVisible(true);
            float closeAt = UnityEngine.Time.time + GetWaitTime();
            while (UnityEngine.Time.time < closeAt && (shownList == null || shownList.IsShow()) && PlayRoomWorld.Current() == round)
            {
                yield return null;
            }
            SetVisible(false);
            // Polled each frame; in a stage zone it waits for the list to close and the award to
            // clear.
            while (!CanClose())
            {
                yield return null;
            }
            if (PlayRoomWorld.Current() == round)
            {
                GameLoop.Back();
            }
        }

        /// <summary>
        /// A list is shown: each row ("Label_player1" on) tells a dancer's ranking, name and score.
        /// </summary>
        public void FillScores(MBDlgBase list)
        {
            shownList = list;
            // Rows are filled until a label is missing, and rows past the score count are cleared;
            // with 3 scores and 4 labels, Label_player4 is left empty.
            for (int i = 1; list.GetDlgItem<UILabel>("Label_player" + i) != null; i++)
            {
                string text = string.Empty;
                if (i <= scores.Count)
                {
                    Data.PlayerDanceScoreItem item = scores[i - 1];
                    // A dancer without role info is shown by role id.
                    text = i + ". " + (item.Role != null ? item.Role.Name : item.Score.roleid.ToString()) + " " + item.Score.score;
                }
                list.GetDlgItem<UILabel>("Label_player" + i).text = text;
            }
            if (grade >= 0 && list.GetDlgItem<UILabel>("Label_grade") != null)
            {
                list.GetDlgItem<UILabel>("Label_grade").text = grade.ToString();
            }
        }

        /// <summary>
        /// A career stage's sub-chapter is graded by the dancers' scores and the local player's judgements;
        /// the grade is the role's career progress.
        /// </summary>
        void Grade(List<LANRAREL.Rpcdata.PlayerDanceScore> danceScores)
        {
            int subChapter = Data.UIControllerProvider.GetChapterController().GetSubChapterId();
            Inventory.ChapterGrader grader = Inventory.ChapterGrader.CreateForChapter(subChapter);
            foreach (LANRAREL.Rpcdata.PlayerDanceScore score in danceScores)
            {
                // Records go through the static SetRecord after the grader for this sub-chapter
                // has been created.
                Inventory.ChapterGrader.SetRecord(score.score, score.roleid, ChapterGradeCondition.DataType.Score);
            }
            long self = LocalPlayer.GetInstance().GetRoleId();
            int[] counts = App.GameData.GetLocal().GetJudgeCounts();
            Inventory.ChapterGrader.SetRecord(counts[(int)JudgeType.Perfect], self, ChapterGradeCondition.DataType.PerfectNum);
            Inventory.ChapterGrader.SetRecord(counts[(int)JudgeType.Cool], self, ChapterGradeCondition.DataType.CoolNum);
            // The Bad count is recorded as GoodNum.
            Inventory.ChapterGrader.SetRecord(counts[(int)JudgeType.Bad], self, ChapterGradeCondition.DataType.GoodNum);
            Inventory.ChapterGrader.SetRecord(counts[(int)JudgeType.Miss], self, ChapterGradeCondition.DataType.MissNum);
            grade = grader.Grade;
            // The grade is kept for FillScores and stored as career progress for the sub-chapter.
            Inventory.CareerProgress.GetInstance().Played(subChapter, grade);
        }

        public int GetWaitTime()
        {
            // Example: a ScoreList of 5 and a ScoreWaitFactor of 1.5 with 4 roles gives 5 + 6 = 11
            // seconds; with 3 roles the sum is 9.5, and the int cast gives 9.
            return (int)(waitConfig.ScoreList + (GameSession.Instance().GetRoles().Count * waitConfig.ScoreWaitFactor));
        }

        public bool CanClose()
        {
            GameSession fd = GameSession.Instance();
            // Outside a stage, or with an Ok result, the list closes at once.
            if (!fd.IsStage() || fd.GetResult() == Response.Ok)
            {
                return true;
            }

            if (GameSession.Instance().GetZone() == Zone.South)
            {
                return UISingleStageScoreListController.CanSingleClose();
            }
            else if (GameSession.Instance().GetZone() == Zone.West)
            {
                return UIMultiStageScoreListController.CanShowAward();
            }
            else
            {
                // Other zones do not wait for an award.
                return true;
            }
        }
    }
}
