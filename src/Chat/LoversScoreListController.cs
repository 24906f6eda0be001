/*
 * Shows or hides the lovers-mode score list. The UIScoreListLoversRoot component is loaded on each
 * call, then loversRoot, if it has been set from outside, is shown or hidden.
 */
using App;

namespace Chat
{
    class LoversScoreListController :  Data.UIControllerBase
    {
        public UIScoreListLoversRoot loversRoot;

        public LoversScoreListController(string name)
            :base(name)
        {
        }

        public void SetLoversVisible(bool isShow)
        {
            UIComponentLoader.GetInstance().Load(typeof(UIScoreListLoversRoot), (_component) =>
            {
                if (loversRoot != null)
                {
                    loversRoot.Show(isShow);
                }
            });
        }
    }
}
