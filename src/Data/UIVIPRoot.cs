using App.Avatars;
using Data;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// Root of the VIP screen: the VIP dialog with one award button a level, the dialog of one
    /// level's award and the VIP settings dialog.
    /// </summary>
    public class UIVIPRoot : MBRootBase
    {
        private MBDlgBase _vipDialog;
        private MBDlgBase _awardDialog;
        private MBDlgBase _settingDialog;
        private UILabel _labelVipLevel;
        private UILabel _labelAwardLevel;
        private UILabel _labelAwardState;
        private VipController _controller;

        protected override void OnPreInit()
        {
            _vipDialog = CreateDialog<MBDlgBase>("dialog_vip").GetComponent<MBDlgBase>();
            _awardDialog = CreateDialog<MBDlgBase>("dialog_award").GetComponent<MBDlgBase>();
            _settingDialog = CreateDialog<MBDlgBase>("dialog_setting").GetComponent<MBDlgBase>();
        }

        protected override void OnPostInit()
        {
            _controller = UIControllerProvider.GetVipController();
            for (int i = 0; _vipDialog.GetDlgItem("Button_award" + i) != null; i++)
            {
                int level = i;
                _vipDialog.GetEventHandler("Button_award" + level).onClick = delegate(GameObject go) { _controller.ShowVipAward(level); };
            }
            _vipDialog.GetEventHandler("Button_setting").onClick = delegate(GameObject go) { _controller.ShowVipSetting(); };
            _vipDialog.GetEventHandler("Button_close").onClick = delegate(GameObject go) { _controller.ShowVip(false); };
            _labelVipLevel = _vipDialog.GetDlgItem<UILabel>("Label_level");
            _labelAwardLevel = _awardDialog.GetDlgItem<UILabel>("Label_level");
            _labelAwardState = _awardDialog.GetDlgItem<UILabel>("Label_state");
            _awardDialog.ClickModalPanelToClose = true;
            _settingDialog.ClickModalPanelToClose = true;
            _controller.SetVipRoot(this);
        }

        void OnDestroy()
        {
            if (_controller != null)
            {
                _controller.SetVipRoot(null);
            }
        }

        public bool Visible
        {
            get { return _vipDialog.IsShow(); }
        }

        public void Show(bool show)
        {
            if (show)
            {
                UpdateInfo();
            }
            _vipDialog.Show(show);
        }

        public void ShowSetting()
        {
            _settingDialog.DoModal();
        }

        /// <summary>
        /// The player's VIP level; each level's award button stays lit while its award can still be
        /// received.
        /// </summary>
        public void UpdateInfo()
        {
            _labelVipLevel.text = "VIP " + LocalPlayer.GetInstance().GetMaxVipLevel();
            for (int i = 0; _vipDialog.GetDlgItem("Button_award" + i) != null; i++)
            {
                Transform available = _vipDialog.GetDlgItem("Button_award" + i).transform.Find("Sprite_available");
                NGUITools.SetActive(available.gameObject, VipController.CheckAwardState(i) == 0);
            }
        }

        /// <summary>
        /// The award of that VIP level and whether it was received (VipController.CheckAwardState: 0
        /// waiting, 1 above the player's level, 2 received).
        /// </summary>
        public void ShowAward(int level)
        {
            _labelAwardLevel.text = "VIP " + level;
            _labelAwardState.text = new string[] { "Waiting for you", "Not reached yet", "Received" }[VipController.CheckAwardState(level)];
            _awardDialog.DoModal();
        }
    }
}
