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
        /// out the whole time the panel is on screen.
        /// </summary>
        public IEnumerator WaitForUpdateInfo()
        {
            bool loaded = false;
            UIComponentLoader.GetInstance().Load(typeof(UIUpdateInfoRoot), delegate(Component obj)
            {
                // The root is expected to have been set through SetUpdateInfoRoot while it loaded;
                // if it was not, the panel is not shown here.
                if (this.updateInfoRoot != null)
                {
                    this.updateInfoRoot.Show();
                }
                loaded = true;
            });
            // Once loaded, a null root throws here.
            while (!loaded || this.updateInfoRoot.Visible)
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
