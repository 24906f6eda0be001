using Chat;
using Data;
using Inventory;
using UnityEngine;

/// <summary>
/// Root of the system settings screen: the sound volume, a tenth up or down, and whether the dance
/// hides the scene's objects.
/// </summary>
public class UISystemSettingRoot : MBRootBase
{
    private MBDlgBase _dialog;
    private UILabel _labelVolume;
    private UICheckbox _checkboxHideScene;
    private SystemSettingController _controller;

    protected override void OnPreInit()
    {
        _dialog = CreateDialog<MBDlgBase>("dialog_setting").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _labelVolume = _dialog.GetDlgItem<UILabel>("Label_volume");
        _checkboxHideScene = _dialog.GetDlgItem<UICheckbox>("Checkbox_hideScene");
        _dialog.GetEventHandler("Button_louder").onClick = delegate(GameObject go) { ChangeVolume(0.1f); };
        _dialog.GetEventHandler("Button_softer").onClick = delegate(GameObject go) { ChangeVolume(-0.1f); };
        // The check box turns itself on or off on the same click; the setting follows it.
        _dialog.GetEventHandler("Checkbox_hideScene").onClick = delegate(GameObject go) { VolumeSettings.HideScene = _checkboxHideScene.isChecked; };
        _dialog.GetEventHandler("Button_close").onClick = delegate(GameObject go) { Show(false); };
        _dialog.EventDialogShow = delegate(MBDlgBase dlg) { UpdateInfo(); };
        _controller = UIControllerProvider.GetSystemSettingController();
        _controller.SetRoot(this);
    }

    void OnDestroy()
    {
        if (_controller != null)
        {
            _controller.SetRoot(null);
        }
    }

    public bool Visible
    {
        get { return _dialog.IsShow(); }
    }

    public void Show(bool show)
    {
        _dialog.Show(show);
    }

    private void ChangeVolume(float step)
    {
        VolumeSettings.SetVolume(Mathf.Round((VolumeSettings.GetVolume() + step) * 10f) / 10f);
        UpdateInfo();
    }

    private void UpdateInfo()
    {
        _labelVolume.text = "Sound " + (int)Mathf.Round(VolumeSettings.GetVolume() * 100f) + "%";
        _checkboxHideScene.isChecked = VolumeSettings.HideScene;
    }
}
