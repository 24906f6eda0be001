using App.Avatars;
using Chat;
using Data;
using LANRAREL;
using Metadata;
using UnityEngine;

/// <summary>
/// Root of the crafting screens: the viewer of the formulas by catalog, the dialog of one formula
/// with its craft button, and the viewer of a gift bag's content.
/// </summary>
public class UISyntheticRoot : MBRootBase
{
    private MBDlgBase _viewer;
    private MBDlgBase _synthetic;
    private MBDlgBase _giftBag;
    private UILabel _labelCatalog;
    private UILabel _labelItem;
    private Transform _modelAnchor;
    private UILabel _labelFormula;
    private UILabel _labelResult;
    private UILabel _labelGiftBag;
    private UILabel _labelGift;
    private int[] _gifts;
    private int _gift;
    private ItemSyntheticFormulaTemplate _formula;
    private SyntheticController _controller;

    protected override void OnPreInit()
    {
        _viewer = CreateDialog<MBDlgBase>("dialog_viewer").GetComponent<MBDlgBase>();
        _synthetic = CreateDialog<MBDlgBase>("dialog_synthetic").GetComponent<MBDlgBase>();
        _giftBag = CreateDialog<MBDlgBase>("dialog_giftbag").GetComponent<MBDlgBase>();
    }

    protected override void OnPostInit()
    {
        _labelCatalog = _viewer.GetDlgItem<UILabel>("Label_catalog");
        _labelItem = _viewer.GetDlgItem<UILabel>("Label_item");
        _modelAnchor = _viewer.GetDlgItem("Model_anchor").transform;
        _labelFormula = _synthetic.GetDlgItem<UILabel>("Label_name");
        _labelResult = _synthetic.GetDlgItem<UILabel>("Label_result");
        _labelGiftBag = _giftBag.GetDlgItem<UILabel>("Label_name");
        _labelGift = _giftBag.GetDlgItem<UILabel>("Label_gift");
        _viewer.GetEventHandler("Button_close").onClick = delegate(GameObject go) { CloseAll(); };
        _synthetic.GetEventHandler("Button_close").onClick = delegate(GameObject go) { _synthetic.Show(false); };
        _giftBag.GetEventHandler("Button_close").onClick = delegate(GameObject go) { _giftBag.Show(false); };
        _giftBag.GetEventHandler("Button_next").onClick = delegate(GameObject go) { ShowGift((_gift + 1) % _gifts.Length); };
        // The bag is opened with the gift on show.
        _giftBag.GetEventHandler("Button_open").onClick = delegate(GameObject go)
        {
            _giftBag.Show(false);
            UIControllerManager.GetUIController<GiftBagUIController>("UIGiftbagController").Select(_gift);
        };
        // Asks the server to craft the formula shown; the answer comes back through OnSynthetic.
        _synthetic.GetEventHandler("Button_synthetic").onClick = delegate(GameObject go)
        {
            ItemCombine request = new ItemCombine();
            request.combineid = _formula.id;
            CommandSender.Send(request);
        };
        _controller = UIControllerProvider.GetSyntheticController();
        _controller.BindSyntheticRoot(this);
    }

    void OnDestroy()
    {
        if (_controller != null)
        {
            _controller.BindSyntheticRoot(null);
        }
    }

    /// <summary>
    /// Opens the viewer on the catalogs given; -1 is none.
    /// </summary>
    public void ShowSyntheticViewer(int catalog1, int catalog2)
    {
        _labelCatalog.text = catalog2 < 0 ? catalog1.ToString() : catalog1 + "-" + catalog2;
        _viewer.Show(true);
    }

    /// <summary>
    /// Opens the viewer on the item of that id.
    /// </summary>
    public void ShowQuickSynthetic(int itemID)
    {
        IvtrItemTemplate item = Template.GetValue(itemID) as IvtrItemTemplate;
        _labelItem.text = item == null ? string.Empty : item.name;
        _viewer.Show(true);
    }

    /// <summary>
    /// Puts the item's model on the viewer's stand.
    /// </summary>
    public void ShowItem(int catalog, ItemDisplay itemDisplay)
    {
        _labelCatalog.text = catalog.ToString();
        if (itemDisplay.Model != null)
        {
            itemDisplay.Model.transform.parent = _modelAnchor;
            itemDisplay.Model.transform.localPosition = Vector3.zero;
        }
    }

    public void ShowSynthetic(string name, ItemSyntheticFormulaTemplate itemTemplate)
    {
        _formula = itemTemplate;
        _labelFormula.text = name;
        _labelResult.text = string.Empty;
        _synthetic.DoModal();
    }

    /// <summary>
    /// Shows the gift bag with its gifts to choose from, the first one first.
    /// </summary>
    public void ShowGiftBagViewer(GiftBagTemplate template)
    {
        _labelGiftBag.text = template.name;
        _gifts = template.items;
        ShowGift(0);
        _giftBag.DoModal();
    }

    private void ShowGift(int index)
    {
        _gift = index;
        IvtrItemTemplate gift = Template.GetValue(_gifts[index]) as IvtrItemTemplate;
        _labelGift.text = gift == null ? string.Empty : gift.name;
    }

    /// <summary>
    /// The craft's answer: the item obtained, or the server's error.
    /// </summary>
    public void OnSynthetic(ItemCombine_Re result)
    {
        if (result.retcode != 0)
        {
            _labelResult.text = ConfigProvider.GetInstance().GetErrorText(result.retcode);
            return;
        }
        IvtrItemTemplate item = Template.GetValue(result.obtain_itemid) as IvtrItemTemplate;
        _labelResult.text = item == null ? string.Empty : item.name;
    }

    public void CloseAll()
    {
        _viewer.Show(false);
        _synthetic.Show(false);
        _giftBag.Show(false);
    }
}
