using System;
using System.Collections;
using System.Collections.Generic;
using App;
using UnityEngine;

/// <summary>
/// A scrolling list of entries (IRefreshable), each bound to its data and shown by a row made from the
/// child template named after the item type. Rows lie cellHeight apart downwards; the list scrolls by
/// moving up along y, under a view that spans viewHeight down from its parent's origin. Each frame the
/// list makes the missing rows and loads and unloads the entries coming into and going out of range.
/// </summary>
public class UIListView : MonoBehaviour, IEnumerable<IRefreshable>
{
    public float cellHeight = 100f;
    public float viewHeight = 400f;
    public float springStrength = 8f;

    public Data.UIControllerBase Controller;
    public string DefaultItemType;

    private List<IRefreshable> items = new List<IRefreshable>();
    private Dictionary<string, Type> prefabTypes = new Dictionary<string, Type>();
    private IRefreshable selectedItem;
    private IRefreshable delayedItem;
    private int delayFrames;
    private bool springing;
    private float springTarget;

    /// <summary>
    /// True once every entry has its row.
    /// </summary>
    public bool IsUpdated { get; private set; }

    public int Length
    {
        get { return items.Count; }
    }

    public IRefreshable this[int index]
    {
        get { return items[index]; }
    }

    /// <summary>
    /// Selects the entry and scrolls the list until it is at the top of the view.
    /// </summary>
    public IRefreshable CurrentSelectedItem
    {
        get { return selectedItem; }
        set
        {
            if (selectedItem != null)
            {
                selectedItem.SetSelected(false);
                selectedItem.Refresh();
            }
            selectedItem = value;
            value.SetSelected(true);
            value.Refresh();
            springTarget = items.IndexOf(value) * cellHeight;
            springing = true;
        }
    }

    /// <summary>
    /// Rows of the item type get the behaviour T.
    /// </summary>
    public void SetPrefabType<T>(string itemType) where T : UIListItemBase
    {
        prefabTypes[itemType] = typeof(T);
    }

    public void AddItem(RefreshableGroup data)
    {
        InsertItem<IRefreshable>(data, items.Count);
    }

    public void AddItem<T>(RefreshableGroup data) where T : IRefreshable, new()
    {
        InsertItem<T>(data, items.Count);
    }

    public void InsertItem<T>(RefreshableGroup data, int index) where T : IRefreshable, new()
    {
        T item = new T();
        item.Attach(this, data);
        items.Insert(index, item);
        IsUpdated = false;
    }

    public void RemoveAtOnce(int index)
    {
        items[index].Detach();
        items.RemoveAt(index);
    }

    public void RemoveAll()
    {
        foreach (IRefreshable item in items)
        {
            item.Detach();
        }
        items.Clear();
        selectedItem = null;
    }

    /// <summary>
    /// The entry whose data is the given object, or null.
    /// </summary>
    public IRefreshable Get(object data)
    {
        foreach (IRefreshable item in items)
        {
            if (item.GetData() == data)
            {
                return item;
            }
        }
        return null;
    }

    public void SetSelectItemDelay(int frames, IRefreshable item)
    {
        delayedItem = item;
        delayFrames = frames;
    }

    /// <summary>
    /// Stops the scrolling towards the selected entry, where it is or, with toTarget, at its end.
    /// </summary>
    public void EndSpring(bool toTarget)
    {
        if (springing && toTarget)
        {
            ScrollTo(springTarget);
        }
        springing = false;
    }

    /// <summary>
    /// Unloads every loaded entry, in range or not.
    /// </summary>
    public void ForeUnloadAllItem()
    {
        foreach (IRefreshable item in items)
        {
            item.Unload();
        }
    }

    public IEnumerator<IRefreshable> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return items.GetEnumerator();
    }

    void Update()
    {
        if (delayedItem != null && --delayFrames <= 0)
        {
            CurrentSelectedItem = delayedItem;
            delayedItem = null;
        }
        if (springing)
        {
            float y = Mathf.Lerp(transform.localPosition.y, springTarget, Mathf.Clamp01(springStrength * Time.deltaTime));
            springing = Mathf.Abs(springTarget - y) > 1f;
            ScrollTo(springing ? y : springTarget);
        }
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].GetListItem() == null)
            {
                items[i].Show(MakeRow());
            }
            items[i].GetListItem().transform.localPosition = new Vector3(0f, -i * cellHeight, 0f);
            items[i].UpdateRange(Distance(i), Time.deltaTime);
        }
        IsUpdated = true;
    }

    private UIListItemBase MakeRow()
    {
        GameObject row = (GameObject)Instantiate(transform.Find(DefaultItemType).gameObject);
        row.transform.parent = transform;
        row.SetActive(true);
        return (UIListItemBase)row.AddComponent(prefabTypes[DefaultItemType]);
    }

    private void ScrollTo(float y)
    {
        Vector3 position = transform.localPosition;
        transform.localPosition = new Vector3(position.x, y, position.z);
    }

    /// <summary>
    /// How far the entry's row lies outside the view, in view heights; 0 when any of it is visible.
    /// </summary>
    private float Distance(int index)
    {
        float top = transform.localPosition.y - index * cellHeight;
        return Mathf.Max(0f, Mathf.Max(top - cellHeight, -viewHeight - top)) / viewHeight;
    }
}
