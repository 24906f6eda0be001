/*
 * Renders one main-menu entry in a list. OnUpdateItem fills in its label and either a sprite or a
 * texture icon from the bound ActionItemData. A click runs the entry's command and closes any open
 * side panels of the main menu. Child controls are found by path on the first update and cached.
 */
using UnityEngine;

public class UIMenuListItem : UIListItemBase
{
    private UISprite _icon;

    private UITexture _texture;

    private UILabel _actionNumber;

    private UILabel _name;

    public UIMenuListItem()
        : base()
    {
    }

    /// <summary>
    /// The _name check makes these lookups run once. Rows with a Texture_actionIcon child use a
    /// texture and never get _icon; all other rows use Sprite_icon. The click handler is attached
    /// here too, so a row responds to clicks only after its first update.
    /// </summary>
    void FindCtrls()
    {
        if (_name == null)
        {
            _name = gameObject.transform.Find("Image Button/Label").GetComponent<UILabel>();
            if (gameObject.transform.Find("Image Button/Label_actionNumber") != null)
            {
                _actionNumber = gameObject.transform.Find("Image Button/Label_actionNumber").GetComponent<UILabel>();
            }

            if (gameObject.transform.Find("Image Button/Texture_actionIcon")!= null)
            {
                _texture = gameObject.transform.Find("Image Button/Texture_actionIcon").GetComponent<UITexture>();
            }
            else
            {
                _icon = gameObject.transform.Find("Image Button/Sprite_icon").GetComponent<UISprite>();
            }

            UIEventListener.Get(this.gameObject.transform.Find("Image Button").gameObject).onClick = this.OnCommand;
        }
    }

    protected override void OnBindProxy(App.IRefreshable proxy)
    {
        Data.ListItemBinder.GetInstance().NotifyItemBound(Proxy, this);
    }

    /// <summary>
    /// The command receives Info.ItemKey and is skipped when null. Side panels are closed whenever
    /// a proxy is bound, even if its data is not an ActionItemData.
    /// </summary>
    void OnCommand(GameObject go)
    {
        if (this.Proxy != null)
        {
            Chat.ActionItemData actionItem = this.Proxy.GetData() as Chat.ActionItemData;
            if (actionItem != null)
            {
                if (actionItem.Info.Command != null)
                {
                    actionItem.Info.Command(actionItem.Info.ItemKey);
                }
            }

            Chat.MainMenuController ac = Data.UIControllerProvider.GetMainMenuController();
            if (ac.IsRightPanelOpen())
            {
                ac.ClickRightButton();
            }
            if (ac.IsLeftPanelOpen())
            {
                ac.ClickLeftButton();
            }
        }
    }

    protected override void OnUpdateItem(App.RefreshableGroup group)
    {
        this.FindCtrls();

        Chat.ActionItemData container = group as Chat.ActionItemData;
        if (container != null)
        {
            this._name.text = container.Info.Label;
            // Standard entries use IconPath as a sprite name; an empty path leaves the sprite at
            // its current size.
            if (container.Info.Kind == Chat.MainMenuController.MenuItemKind.Standard && this._icon != null)
            {
                this._icon.spriteName = container.Info.IconPath;
                if (!ExtendedString.IsNullOrEmpty(container.Info.IconPath))
                {
                    this._icon.MakePixelPerfect();
                }
            }
            else if (container.Info.Kind == Chat.MainMenuController.MenuItemKind.Template)
            {
                // Template entries show a count from the restriction cache. A key with a positive
                // value shows that number and marks the row busy. Zero or less shows nothing but
                // still marks it busy. A missing key clears busy and shows X.
                Metadata.NonDanceActionSingleTemplate shortcut = container.Info.ItemKey as Metadata.NonDanceActionSingleTemplate;
                if (shortcut != null)
                {
                if (App.Avatars.NonDanceActionManager.Instance().RestrictCache().ContainsKey(shortcut))
                {
                    this.Proxy.SetVisualBusy(true);
                    if (App.Avatars.NonDanceActionManager.Instance().RestrictCache()[shortcut] > 0)
                    {
                        this._actionNumber.text = App.Avatars.NonDanceActionManager.Instance().RestrictCache()[shortcut].ToString();
                    }
                    else
                    {
                        this._actionNumber.text = string.Empty;
                    }
                }
                else
                {
                    this.Proxy.SetVisualBusy(false);
                    this._actionNumber.text = "X";
                }

                    // The texture stays hidden at zero alpha until the ActionItemData icon has
                    // loaded; the next update after the load applies it.
                    if (container.Icon != null && container.Icon.IsLoaded())
                    {
                        container.Icon.SetUITexture(this._texture);
                    }
                    else
                    {
                        this._texture.alpha = 0f;
                    }
                }
            }
        }
    }
}
