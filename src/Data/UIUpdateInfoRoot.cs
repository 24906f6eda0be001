/*
 * Builds the update-info dialog before init, then after init wires its close button to hide it and
 * registers itself with the update-info controller, which can then open it modally through Show
 * and read Visible; OnDestroy unregisters it.
 */
using Data;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// Root of the screen that tells what the latest update brought: one modal dialog, closed by its
    /// button.
    /// </summary>
    public class UIUpdateInfoRoot : MBRootBase
    {
        private MBDlgBase _dialog;
        private UpdateInfoController _controller;

        protected override void OnPreInit()
        {
            // Created here because OnPostInit attaches the close handler to this dialog and so
            // relies on it existing already.
            _dialog = CreateDialog<MBDlgBase>("dialog_updateinfo").GetComponent<MBDlgBase>();
        }

        protected override void OnPostInit()
        {
            _dialog.GetEventHandler("Button_close").onClick = delegate(GameObject go) { _dialog.Show(false); };
            _controller = UIControllerProvider.GetUpdateInfoController();
            _controller.SetUpdateInfoRoot(this);
        }

        void OnDestroy()
        {
            if (_controller != null)
            {
                // Clears the controller's reference so the controller stops holding a destroyed
                // root.
                _controller.SetUpdateInfoRoot(null);
            }
        }

        public bool Visible
        {
            get { return _dialog.IsShow(); }
        }

        public void Show()
        {
            _dialog.DoModal();
        }
    }
}
