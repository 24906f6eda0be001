/*
 * Controls the single-stage career score list. SetSingleVisible loads and opens
 * UIScoreListCareerSingle modally or hides it, and isShow tracks whether it is up.
 * HandleSingleClosed may open the career award. ScoreListManager polls CanSingleClose in the South
 * zone.
 */
using Metadata;
using App;
using App.Avatars;

namespace Chat
{
    class SingleStageScoreListController :  Data.UIControllerBase
    {
        bool isShow;
        UIScoreListCareerSingle scoreListCareerSingleRoot;

        public SingleStageScoreListController(string name)
            :base(name)
        {
        }

        public void SetSingleStageRoot(UIScoreListCareerSingle dlg)
        {
            scoreListCareerSingleRoot = dlg;
        }

        public void HandleSingleClosed()
        {
            // isShow is cleared before any award opens, so CanSingleClose then waits only on the
            // award controller.
            isShow = false;

            // Unlike the multi-stage list, only a Retry result with career progress IsAwardPending() shows the
            // award.
            if (GameSession.Instance().GetResult() == Response.Retry && 
                Inventory.CareerProgress.GetInstance().GetLastPlayed().IsAwardPending())
            {
                CareerCompleteAwardController stageAwardController = UIControllerManager.GetUIController<CareerCompleteAwardController>("UICareerCompleteAwardController");

                stageAwardController.ShowAward();
            }
        }
        public void SetSingleVisible(bool isShow)
        {
            if (isShow)
            {
                this.isShow = true;
                UIComponentLoader.GetInstance().Load(typeof(UIScoreListCareerSingle), CbOnOpen);
            }
            else
            {
                // Hiding before the root has been set leaves isShow unchanged.
                if (scoreListCareerSingleRoot != null)
                {
                    this.isShow = false;
                    scoreListCareerSingleRoot.Show(false);
                }
            }
        }

        public bool CanSingleClose()
        {
            CareerCompleteAwardController stageAwardController = UIControllerManager.GetUIController<CareerCompleteAwardController>("UICareerCompleteAwardController");
            // True once the list is closed and no award is pending; a missing award controller
            // counts as none pending.
            return !isShow && (stageAwardController == null || !stageAwardController.IsAwardPending());
        }

        void CbOnOpen(UnityEngine.Component t)
        {
            scoreListCareerSingleRoot.DoModal();
        }
    }
}
