using Metadata;
using App;
using App.Avatars;
using Config = Metadata.Config;

namespace Chat
{
    /// <summary>
    /// Owns the four score list controllers and the award controller, and picks one by zone and
    /// game options.
    /// </summary>
    class ScoreListManager :  Data.UIControllerBase
    {
        NormalScoreListController UINormalScoreListController;
        LoversScoreListController UILoversScoreListController;
        MultiStageScoreListController UIMultiStageScoreListController;
        SingleStageScoreListController UISingleStageScoreListController;
		/// <summary>
		/// Read once when the manager is built, so later config changes are not seen.
		/// </summary>
		DialogWaitConfig waitConfig = Config.Item<DialogWaitConfig>();
          
        public ScoreListManager(string name)
            :base(name)
        {
            // Each sub-controller is registered under the name other code uses to look it up.
            UINormalScoreListController = new NormalScoreListController("UINormalScoreListController");
            UIControllerManager.AddUIController(UINormalScoreListController);

            UILoversScoreListController = new LoversScoreListController("UILoversScoreListController");
            UIControllerManager.AddUIController(UILoversScoreListController);

            UIMultiStageScoreListController = new MultiStageScoreListController("UIMultiStageScoreListController");
            UIControllerManager.AddUIController(UIMultiStageScoreListController);

            UISingleStageScoreListController = new SingleStageScoreListController("UISingleStageScoreListController");
            UIControllerManager.AddUIController(UISingleStageScoreListController);

            UIControllerManager.AddUIController(new CareerCompleteAwardController("UICareerCompleteAwardController"));
        }

        public void SetVisible(bool isShow)
        {
            // South zone uses the single-stage list, West the multi-stage list, then lovers mode,
            // then the normal list.
            if (GameSession.Instance().i() == Zone.South)
            {
                UISingleStageScoreListController.SetSingleVisible(isShow);
            }
            else if (GameSession.Instance().i() == Zone.West)
            {
                UIMultiStageScoreListController.SetVisible(isShow);
            }
            else if (GameOptions.GetInstance().f())
            {
                UILoversScoreListController.SetLoversVisible(isShow);
            }
            else
            {
                UINormalScoreListController.SetNormalVisible(isShow);
            }
        }

        public int GetWaitTime()
        {
            // Base wait plus a per-entry factor, e.g. 5 + 4 entries × 2 = 13, truncated to int.
            return (int)(waitConfig.ScoreList + (GameSession.Instance().E().Count * waitConfig.ScoreWaitFactor));
        }

        public bool CanClose()
        {
            GameSession fd = GameSession.Instance();
            // Always closable when the session check fails or the result is Ok.
            if (!fd.e() || fd.g() == Response.Ok)
            {
                return true;
            }

            if (GameSession.Instance().i() == Zone.South)
            {
                return UISingleStageScoreListController.CanSingleClose();
            }
            else if (GameSession.Instance().i() == Zone.West)
            {
                return UIMultiStageScoreListController.CanShowAward();
            }
            else
            {
                // Other zones have no award step to wait for.
                return true;
            }
        }
    }
}
