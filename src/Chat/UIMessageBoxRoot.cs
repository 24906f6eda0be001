/*
 * Shows one popup at a time as a modal dialog and turns every way of leaving it into an answer for
 * the MessageBoxService. Confirm gives true, while decline, the back button and the dialog being
 * hidden all give false.
 */
using Chat;
using UnityEngine;

/// <summary>
/// Root of the message box screen: one modal dialog with the popup's text, a confirm button and a
/// decline button.
/// </summary>
public class UIMessageBoxRoot : MBRootBase
{
    private MBDlgBase _dialog;
    private UILabel _labelContent;
    private GameObject _buttonDecline;
    private MessageBoxService _service;

    protected override void OnPreInit()
    {
        _dialog = CreateDialog<MBDlgBase>("dialog_messagebox").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _labelContent = _dialog.GetDlgItem<UILabel>("Label_content");
        _buttonDecline = _dialog.GetDlgItem("Button_decline");
        _dialog.GetEventHandler("Button_confirm").onClick = delegate(GameObject go) { _service.OnAnswer(true); };
        _dialog.GetEventHandler("Button_decline").onClick = delegate(GameObject go) { _service.OnAnswer(false); };
        _dialog.EventBackButton = delegate(MBDlgBase dlg, object param) { _service.OnAnswer(false); return true; };
        _dialog.EventDialogHide = delegate(MBDlgBase dlg) { _service.OnAnswer(false); };
        // The service is fetched after the handlers are attached; they use it only once clicked.
        _service = UIControllerManager.GetUIController<MessageBoxService>("UISysMessageController");
        _service.SetRoot(this);
    }

    public void ShowPopup(Popup popup, bool canDecline)
    {
        _labelContent.text = popup.GetContent();
        // The decline button is shown only when the caller allows declining.
        NGUITools.SetActive(_buttonDecline, canDecline);
        // Clicking outside closes the box only if the popup asks for it.
        _dialog.ClickModalPanelToClose = popup.IsCloseOnClick();
        _dialog.DoModal();
    }

    public void HidePopup()
    {
        _dialog.Show(false);
    }

    void OnDestroy()
    {
        if (_service != null)
        {
            _service.SetRoot(null);
        }
    }
}
