/*
 * Fills the two reward slots of a buff dialog from the non-null entries of the waiting room
 * controller's special effect list. Post-init builds one view per slot from named child objects
 * and then registers with the controller. RefreshUI maps the entries to the slots in order and
 * hides any slot left without one.
 */
using UnityEngine;
using Data;

public class UIWaitingRoomBuffDlg : MBDlgBase
{
    private WaitingRoomController controller;
    /// <summary>
    /// Slot views in fixed order, awardOne then awardTwo; an entry is null when its child transform
    /// is missing.
    /// </summary>
    private System.Collections.Generic.List<ItemCardView> displayers = new System.Collections.Generic.List<ItemCardView>();
    protected override void OnPostInit()
    {
        Transform t0 = transform.Find("subdialog_buff/awardOne");
        
        displayers.Add(_FindSlotCtrl(t0));

        Transform t1 = transform.Find("subdialog_buff/awardTwo");
        displayers.Add(_FindSlotCtrl(t1));

        controller = UIControllerProvider.GetWaitingRoomController();
        controller.Register(this);
    }

    public void RefreshUI()
    {
        System.Collections.Generic.List<BuffItem> lst = controller.GetSpecEffectList();

        // idx keeps advancing across slots, so each slot takes the next non-null entry. For
        // example, the list [null, A, null] gives slot 0 A, and slot 1 finds only null before the
        // list ends, so it is hidden.
        int idx = 0;
        for(int i = 0; i < displayers.Count; ++i)
        {
            // Reset for every slot, so a slot that finds only nulls or an exhausted list ends with
            // null and is hidden.
            BuffItem val = null;
            while(idx < lst.Count)
            {
                BuffItem spEff = lst[idx++];
                val = spEff;
                if(spEff != null)
                    break;
            }
            ItemCardView disp = displayers[i];
            if(val != null)
            {
                NGUITools.SetActive(disp.Container, true);
                disp.SetItem(val);
            }
            else
            {
                NGUITools.SetActive(disp.Container, false);
            }
        }
    }

    /// <summary>
    /// Returns null for a missing root; the icon, count and color lookups use GetComponentNull,
    /// while the count group uses a direct Find on its child name.
    /// </summary>
    private ItemCardView _FindSlotCtrl(Transform root)
    {
        if(root == null) return null;
        ItemCardView _SlotCtrl = new ItemCardView();
        _SlotCtrl.IconTexture = ExtendedGameObject.GetComponentNull<UITexture>(root, "Texture_reward");
        _SlotCtrl.CountLabel = ExtendedGameObject.GetComponentNull<UILabel>(root, "Label_itemNumber");
        _SlotCtrl.ColorSprite = ExtendedGameObject.GetComponentNull<UISprite>(root, "Sprite_itemColor");
        _SlotCtrl.CountGroup = root.Find("Sprite (common_checkbox_a04_background)").gameObject;
        _SlotCtrl.Container = root.gameObject;
        return _SlotCtrl;
    }
}
