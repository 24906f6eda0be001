/*
 * Dialog that forwards its add, minus, confirm and input-change events to optional callbacks set
 * by its owner, and shows a count the owner pushes back through RefreshCount. Its controls are
 * found by name in OnPostInit, and each handler reads its callback field when it fires, so the
 * callbacks can be assigned before or after initialisation.
 */
using System;

public class UIDlgItemUse : MBDlgBase
{
    private UIInput _inputCount;
    public Action onClickAdd;
    public Action onClickDec;
    public Action onClickConfirm;
    public Action<UIInput> onInput;

    protected override void OnPostInit()
    {
        _inputCount = GetDlgItem<UIInput>("Input");

        // Each handler does nothing while its callback is null.
        GetEventHandler("Button_add").onClick = (obj) =>
        {
            if (onClickAdd != null)
            {
                onClickAdd();
            }
        };
        GetEventHandler("Button_minus").onClick = (obj) =>
        {
            if (onClickDec != null)
            {
                onClickDec();
            }
        };
        GetEventHandler("Button_confirm").onClick = (obj) =>
        {
            if (onClickConfirm != null)
            {
                onClickConfirm();
            }
        };


        GetEventHandler("Input").onInputChanged = (obj, input) =>
        {
            if (onInput != null)
            {
                onInput(input);
            }
        };

        ClickModalPanelToClose = true;
    }
    public void RefreshCount(int count)
    {
        // Overwrites whatever the user typed with the given count.
        _inputCount.text = count.ToString();
    }
}
