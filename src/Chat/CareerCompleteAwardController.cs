/*
 * Keeps the flag that a career-stage award is pending and opens the UIScoreListStageAward dialog
 * modally; the single- and multi-stage score-list controllers read IsAwardPending to decide
 * whether the score list may close.
 */
using Metadata;
using App;

namespace Chat
{
    public class CareerCompleteAwardController :  Data.UIControllerBase
    {
        public CareerCompleteAwardController(string name)
            :base(name)
        {
        }

        public void ShowAward()
        {
            isShow = true;
            // The flag is set before the load, so IsAwardPending reports true while the dialog is
            // still loading; CbOnOpen relies on SetStageAwardRoot having supplied the dialog by
            // then.
            UIComponentLoader.GetInstance().Load(typeof(UIScoreListStageAward), this.CbOnOpen);
        }

        public void HideAward()
        {
            isShow = false;
        }

        public bool IsAwardPending()
        {
            return isShow;
        }

        void CbOnOpen(UnityEngine.Component t)
        {
            stageAwardRoot.DoModal();
        }

        public void SetStageAwardRoot(UIScoreListStageAward dlg)
        {
            stageAwardRoot = dlg;
        }

        /// <summary>
        /// Stays true until HideAward is called.
        /// </summary>
        bool isShow = false;
        UIScoreListStageAward stageAwardRoot;
    }
}
