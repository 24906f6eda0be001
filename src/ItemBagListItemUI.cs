/*
 * Builds each row's three slot controls once from the child objects, then on every update fills
 * each slot from the inventory item at the position the row data gives, hiding slots with no item.
 * Slot.pos keeps that position for the click handler. Flash starts a countdown that Update runs
 * down every frame, hiding the flash when it ends.
 */
using App;
using Chat;
using Inventory;
using UnityEngine;

/// <summary>
/// A row of the item bag: three slots, each showing the name and count of the item at its
/// inventory position; clicking a slot opens the item's context menu. A row that gets a new item
/// flashes for FlashTime seconds and keeps a new mark.
/// </summary>
public class ItemBagListItemUI : UIListItemBase
{
    public class Slot
    {
        public GameObject root;
        public UITexture icon;
        public UILabel name;
        public UILabel count;
        /// <summary>
        /// -1 means the slot holds no item, and OnClickSlot ignores it.
        /// </summary>
        public int pos = -1;
    }

    private const float FlashTime = 0.5f;

    public Slot[] slots;

    private GameObject _flash;
    private GameObject _newMark;
    private float _flashLeft;

    void FindCtrls()
    {
        // Every entry point calls this first; the controls are built once, and later calls return
        // here.
        if (slots != null)
        {
            return;
        }
        slots = new Slot[3];
        for (int i = 0; i < slots.Length; i++)
        {
            Transform root = transform.Find("slot" + i);
            // Declared inside the loop so each click delegate captures its own slot, not the last
            // one built.
            Slot slot = new Slot();
            slot.root = root.gameObject;
            slot.icon = root.Find("Texture_icon").GetComponent<UITexture>();
            slot.name = root.Find("Label_name").GetComponent<UILabel>();
            slot.count = root.Find("Label_count").GetComponent<UILabel>();
            UIEventListener.Get(slot.root).onClick = delegate(GameObject go) { OnClickSlot(slot); };
            slots[i] = slot;
        }
        _flash = transform.Find("Sprite_flash").gameObject;
        _newMark = transform.Find("Sprite_new").gameObject;
        NGUITools.SetActive(_flash, false);
    }

    protected override void OnBindProxy(IRefreshable proxy)
    {
        FindCtrls();
        Data.ListItemBinder.GetInstance().NotifyItemBound(Proxy, this);
    }

    protected override void OnUpdateItem(RefreshableGroup group)
    {
        FindCtrls();
        ItemRow row = group as ItemRow;
        ItemRowProxy proxy = Proxy as ItemRowProxy;
        // The new mark follows the proxy's isNew flag and stays off when the proxy is not an
        // ItemRowProxy.
        NGUITools.SetActive(_newMark, proxy != null && proxy.isNew);
        for (int i = 0; i < slots.Length; i++)
        {
            // row.Slots needs at least three entries; a null entry or an empty inventory position
            // both leave the slot hidden with pos -1.
            ItemSlot data = row.Slots[i];
            IvtrItem item = data == null ? null : InventoryManager.GetItemAt(data.Pos);
            Slot slot = slots[i];
            NGUITools.SetActive(slot.root, item != null);
            if (item == null)
            {
                slot.pos = -1;
                continue;
            }
            slot.pos = data.Pos;
            slot.name.text = item.Name;
            // Counts of 1 or less show no number: a count of 5 shows "5", a count of 1 shows
            // nothing.
            slot.count.text = item.Count > 1 ? item.Count.ToString() : string.Empty;
            if (data.Icon != null && data.Icon.IsLoaded())
            {
                data.Icon.SetUITexture(slot.icon);
            }
            else
            {
                // Until the icon has loaded, the texture is hidden by setting its alpha to 0.
                slot.icon.alpha = 0f;
            }
        }
    }

    /// <summary>
    /// Shows the row's flash; it goes off again by itself.
    /// </summary>
    public void Flash()
    {
        FindCtrls();
        _flashLeft = FlashTime;
        NGUITools.SetActive(_flash, true);
    }

    void Update()
    {
        if (_flashLeft > 0f)
        {
            // Example: after Flash, frames of 0.2 s leave 0.3, then 0.1, then -0.1, so the flash
            // hides on the third frame; calling Flash again restarts the full 0.5 s.
            _flashLeft -= Time.deltaTime;
            if (_flashLeft <= 0f)
            {
                NGUITools.SetActive(_flash, false);
            }
        }
    }

    void OnClickSlot(Slot slot)
    {
        // Empty slots and rows with no proxy do nothing; otherwise the list's controller opens the
        // context menu for the slot's inventory position.
        if (slot.pos < 0 || Proxy == null)
        {
            return;
        }
        ItemBagController controller = Proxy.GetListView().Controller as ItemBagController;
        controller.ShowContextMenu(slot.pos);
    }
}
