/*
 * Shows or hides the normal score list. UIScoreListRoot is loaded on each call, then normalRoot,
 * if it has been set from outside, is shown or hidden with the requested value.
 */
using Metadata;
using App;
using App.Avatars;
using Config = Metadata.Config;

namespace Chat
{
    class NormalScoreListController :  Data.UIControllerBase
    {
        public UIScoreListRoot normalRoot;

        public NormalScoreListController(string name)
            :base(name)
        {
        }

        public void SetNormalVisible(bool isShow)
        {
            UIComponentLoader.GetInstance().Load(typeof(UIScoreListRoot), (_component) =>
            {
                if (normalRoot != null)
                {
                    normalRoot.Show(isShow);
                }
            });
        }
    }
}
