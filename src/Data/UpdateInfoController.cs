using Chat;
using System.Collections;
using System.Collections.Generic;
using App;
using App.Avatars;
using Framework;
using UnityEngine;

namespace Data
{
    internal class UpdateInfoController : UIControllerBase
    {

        private UIUpdateInfoRoot updateInfoRoot;

        public UpdateInfoController(string name) : base(name)
        {
        }

        /// <summary>
        /// Yields until the panel has loaded and then until it is hidden again, so a caller waits
        /// out the whole time the panel is on screen; without the panel's level it ends at once.
        /// </summary>
        public IEnumerator WaitForUpdateInfo()
        {
            // The root is set through SetUpdateInfoRoot while it loads; a missing level leaves it null.
            yield return Game.StartCoroutine(UIComponentLoader.GetInstance().Load(typeof(UIUpdateInfoRoot)));
            if (this.updateInfoRoot != null)
            {
                this.updateInfoRoot.Show();
            }
            while (this.IsRootVisible())
            {
                yield return null;
            }
        }

        public void SetUpdateInfoRoot(UIUpdateInfoRoot root)
        {
            this.updateInfoRoot = root;
            this.hasView = (this.updateInfoRoot != null);
        }

        public bool IsRootVisible()
        {
            return this.updateInfoRoot != null && this.updateInfoRoot.Visible;
        }
    }
}
