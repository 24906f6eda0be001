/*
 * Controls the multi-stage career score list. SetVisible loads and opens UIScoreListCareerMulti
 * modally or hides it, and isShow tracks whether it is up. HandleScoreListClosed may open the
 * career award. ScoreListManager polls CanShowAward, which is true once the list is closed and no
 * award is pending.
 */
using Metadata;
using App;
using App.Avatars;

namespace Chat
{
    class MultiStageScoreListController :  Data.UIControllerBase
    {
        bool isShow;
        UIScoreListCareerMulti scoreListCareerMultiRoot;

        public MultiStageScoreListController(string name)
            : base(name)
        {
        }

        public void SetMultiStageRoot(UIScoreListCareerMulti dlg)
        {
            scoreListCareerMultiRoot = dlg;
        }

        /// <summary>
        /// isShow is cleared before any award opens, so CanShowAward then waits only on the award
        /// controller.
        /// </summary>
        public void HandleScoreListClosed()
        {
            isShow = false;
            // The award is shown only when the session result is neither Ignore nor Ok and career
            // progress reports IsAwardPending().
            if (GameSession.Instance().GetResult() != Response.Ignore &&
                GameSession.Instance().GetResult() != Response.Ok &&
                Inventory.CareerProgress.GetInstance().GetLastPlayed().IsAwardPending())
            {
                // This controller is registered under this name by the ScoreListManager
                // constructor.
                CareerCompleteAwardController stageAwardController = UIControllerManager.GetUIController<CareerCompleteAwardController>("UICareerCompleteAwardController");

                stageAwardController.ShowAward();
            }
        }

        public void SetVisible(bool isShow)
        {
            if (isShow)
            {
                this.isShow = true;
                UIComponentLoader.GetInstance().Load(typeof(UIScoreListCareerMulti), CbOnOpen);
            }
            else
            {
                // Hiding before the root has been set leaves isShow unchanged.
                if (scoreListCareerMultiRoot != null)
                {
                    this.isShow = false;
                    scoreListCareerMultiRoot.Show(false);
                }
            }
        }

        public bool CanShowAward()
        {
            CareerCompleteAwardController stageAwardController = UIControllerManager.GetUIController<CareerCompleteAwardController>("UICareerCompleteAwardController");
            // A missing award controller counts as no pending award.
            return !isShow && (stageAwardController == null || !stageAwardController.IsAwardPending());
        }

        void CbOnOpen(UnityEngine.Component t)
        {
            scoreListCareerMultiRoot.DoModal();
        }
    }
}
