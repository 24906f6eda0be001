/*
 * Controls the VIP panel, whose root is handed over through SetVipRoot, which also sets hasView.
 * ShowVip, ShowVipSetting, RefreshVipInfo and ShowVipAward first check LocalPlayer.IsVipOpen and
 * do nothing while it is false, then act only on a root that has been set. Showing loads UIVIPRoot
 * through UIComponentLoader and shows the root in the load callback; hiding acts on the current
 * root directly.
 */
using System;
using Chat;
using App;
using App.Avatars;
using Framework;
using UnityEngine;

namespace Data
{

    internal class VipController : UIControllerBase
    {

        private UIVIPRoot vipRoot;

        public VipController(string name) : base(name)
        {
        }

        public override System.Collections.IEnumerator LoadView()
        {
            // No load coroutine is provided here.
            return null;
        }

        public void SetVipRoot(UIVIPRoot root)
        {
            this.vipRoot = root;
            if (this.vipRoot == null)
            {
                this.hasView = false;
                return;
            }
            this.hasView = true;
        }

        public void ShowVipSetting()
        {
            if (!LocalPlayer.IsVipOpen())
            {
                return;
            }
            if (this.vipRoot != null)
            {
                this.vipRoot.ShowSetting();
            }
        }

        public void ShowVip(bool isVisible)
        {
            if (!LocalPlayer.IsVipOpen())
            {
                return;
            }
            if (isVisible)
            {
                UIComponentLoader.GetInstance().Load(typeof(UIVIPRoot), new Action<Component>(this.OnVipRootLoaded));
                return;
            }
            if (this.vipRoot != null)
            {
                this.vipRoot.Show(isVisible);
            }
        }

        /// <summary>
        /// Returns 1 when vipLevel is outside 0 to the maximum VIP level, 0 when the award is not
        /// recorded as received (including a null or too-short array), and 2 when it is. Example:
        /// level 3 with VipAwardReceived [true, false, true, true] gives 2; with a two-element
        /// array it gives 0.
        /// </summary>
        public static int CheckAwardState(int vipLevel)
        {
            if (vipLevel < 0 || vipLevel > LocalPlayer.GetInstance().GetMaxVipLevel())
            {
                return 1;
            }
            if (LocalPlayer.GetInstance().VipAwardReceived == null || vipLevel >= LocalPlayer.GetInstance().VipAwardReceived.Length || !LocalPlayer.GetInstance().VipAwardReceived[vipLevel])
            {
                return 0;
            }
            return 2;
        }

        public bool IsVipVisible()
        {
            return this.vipRoot != null && this.vipRoot.Visible;
        }

        public void RefreshVipInfo()
        {
            if (!LocalPlayer.IsVipOpen())
            {
                return;
            }
            if (this.vipRoot != null)
            {
                this.vipRoot.UpdateInfo();
            }
        }

        public void ShowVipAward(int index)
        {
            if (!LocalPlayer.IsVipOpen())
            {
                return;
            }
            if (this.vipRoot != null)
            {
                this.vipRoot.ShowAward(index);
            }
        }

        private void OnVipRootLoaded(Component obj)
        {
            // Uses the field rather than the loaded component, so SetVipRoot must already have run
            // when the load completes.
            this.vipRoot.Show(true);
        }
    }
}
