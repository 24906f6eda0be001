/*
 * Keeps the local player's inventory in one static array of slots, where slots below
 * BackpackOffset are set apart from the backpack slots at and above it. PlaceItem and SetItemCount
 * change slots, keep the used count of backpack slots, and fire the slot delegates and a global
 * event. Initialize must run first, since most methods index the array without checking it. The
 * query methods filter by ID, type, category or name, mostly among backpack slots, sort with
 * ItemCreateDateComparer and cut results into pages of PageSize. WearLocationCache loads
 * per-location watch positions and start and end animations from config once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;
using Metadata;
using UnityEngine;

using App.Avatars;

namespace Inventory
{
    internal class ItemCreateDateComparer : IComparer<IvtrItem>
    {
        /// <summary>
        /// Orders newest first by comparing y to x: create dates 5 and 9 sort as 9, then 5.
        /// </summary>
        public int Compare(IvtrItem x, IvtrItem y)
        {
            return y.CreateDate.CompareTo(x.CreateDate);
        }
    }
    /// <summary>
    /// 背包数据结构
    /// </summary>
    public class InventoryManager
    {
        /// <summary>
        /// Receives the index of the slot that changed.
        /// </summary>
        public delegate void SlotEventHandler(int pos);

        public const int PageSize = 8;

        /// <summary>
        /// Indexed by slot; PlaceItem sets each stored item's PosInInventory to its index.
        /// </summary>
        protected static IvtrItem[] items;

        /// <summary>
        /// Total slot count, with the BackpackOffset slots included.
        /// </summary>
        private static int _iCapacity;

        /// <summary>
        /// Slots 0 to 12 lie below the backpack; queries that mean the backpack test PosInInventory
        /// &gt;= 13.
        /// </summary>
        public static readonly int BackpackOffset = 13;

        private static Dictionary<int, int> _new_items = new System.Collections.Generic.Dictionary<int, int>();

        public static SlotEventHandler SlotFilled;
        public static SlotEventHandler SlotChanged;
        public static SlotEventHandler SlotEmptied;
        public static SlotEventHandler SlotStacked;

        /// <summary>
        /// Count of occupied backpack slots; PlaceItem and SetItemCount change it only for slots at
        /// or above BackpackOffset.
        /// </summary>
        private static int _nItem;
        private static ItemCreateDateComparer comIteMs = new ItemCreateDateComparer();

        public static void Initialize(int capacity)
        {
            Debug.Log("inventory: " + capacity);
            // The given capacity excludes the offset slots: 40 gives 53 slots, numbered 0 to 52.
            SetInventoryCapacity(capacity + InventoryManager.BackpackOffset);
            items = new IvtrItem[GetCapacity()];
        }

        /// <summary>
        /// Puts item into slot pos, or empties the slot when item is null; a filled slot given an
        /// item of another Type refuses it with a log message.
        /// </summary>
        public static void PlaceItem(int pos, IvtrItem item)
        {
            // Positions at or past the capacity are ignored without notice.
            if (pos >= GetCapacity())
            {
                return;
            }
            // The used count is adjusted before the slot changes, only for backpack slots, and
            // only when the slot goes from empty to filled or back.
            if (pos >= InventoryManager.BackpackOffset)
            {
                if (items[pos] == null && item != null)
                {
                    SetUsedCount(GetUsedCount() + 1);
                }
                else if (items[pos] != null && item == null)
                {
                    SetUsedCount(GetUsedCount() - 1);
                }
            }

            if (null != item)
            {
                item.PosInInventory = pos;
                if (null == items[pos])
                {
                    items[pos] = item;
                    EventCenter.GetInstance().Raise(EventCenter.EventType.c);
                    if (null != SlotFilled)
                        SlotFilled(pos);
                }
                else if (items[pos].Type == item.Type)
                {
                    // A matching Type, not ID, is enough to stack: a slot with Count 3 given an
                    // item of Count 2 becomes 5, then SlotChanged and SlotStacked fire.
                    items[pos].Count += item.Count;

                    if (SlotChanged != null)
                        SlotChanged(pos);

                    if (SlotStacked != null)
                    {
                        SlotStacked(pos);
                    }

                    // Going over the incoming item's Capacity is only logged; the summed Count is
                    // kept.
                    if (items[pos].Count > item.Capacity)
                    {
                        Debug.Log("Inventory capacity been reached.");
                    }

                }
                else
                {
                    Debug.Log("Different items should not be placed in the same slot.");
                }
            }
            else
            {
                // A null item clears the slot: SlotEmptied runs while the old item is still in
                // place, then the slot is nulled and the global event raised.
                items[pos].Count = 0;
                if (null != SlotEmptied)
                    SlotEmptied(pos);

                items[pos] = null;
                EventCenter.GetInstance().Raise(EventCenter.EventType.c);
            }
        }


        /// <summary>
        /// Change an item's number by posintion
        /// </summary>
        public static void SetItemCount(int pos, int num)
        {
            // There is no bounds check here, so pos must be a valid slot index.
            IvtrItem item = items[pos];
            if (item == null)
                return;
            item.Count = num;
            // Reaching 0 empties the slot; as in PlaceItem, the used count changes for backpack
            // slots only.
            if (item.Count == 0)
            {
                // SlotEmptied fires before the slot is nulled, so handlers can still read the
                // item.
                if (null != SlotEmptied)
                    SlotEmptied(pos);

                items[pos] = null;
                if (pos >= InventoryManager.BackpackOffset)
                    SetUsedCount(GetUsedCount() - 1);
                EventCenter.GetInstance().Raise(EventCenter.EventType.c);
            }

            else
                if (null != SlotChanged)
                    SlotChanged(pos);
        }

        /// <summary>
        /// 开放新背包格子。
        /// </summary>
        public static void ResizeWithOffset(int realCapacity)
        {
            // The array is replaced by one of realCapacity + BackpackOffset slots, with the old
            // slots copied to the same indices; CopyTo throws if the new array is shorter than the
            // old one.
            SetInventoryCapacity(realCapacity + InventoryManager.BackpackOffset);
            IvtrItem[] temp = items;
            items = new IvtrItem[GetCapacity()];
            temp.CopyTo(items, 0);
        }

        public static void ExpandCapacity(int num)
        {
            // Unlike ResizeWithOffset, num is added to the total slot count directly, with no
            // offset applied.
            SetInventoryCapacity(GetCapacity() + num);
            // Resize gives a new array, so it is assigned back to items.
            items = ExtendedArray.Resize<IvtrItem>(items, GetCapacity());
        }

        /// <summary>
        /// 根据类型计算物品的总数
        /// </summary>
        public static int CountByType(ItemType itemType)
        {
            int total = 0;

            // Sums Count over every slot, including those below BackpackOffset.
            foreach (var itm in items)
            {
                if (itm != null && itm.Type == itemType)
                {
                    total += itm.Count;
                }
            }
            return total;
        }

        /// <summary>
        /// Collects backpack items with this ID, newest first, and returns the sorted list itself.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<IvtrItem> GetBackpackItemsByID(int ID)
        {
            System.Collections.Generic.List<IvtrItem> itemList = new System.Collections.Generic.List<IvtrItem>();
            for (int i = 0; i < items.Length; ++i)
            {
                IvtrItem itm = items[i];
                // Tests PosInInventory rather than the loop index to pick backpack items.
                if (itm != null && itm.PosInInventory >= BackpackOffset && itm.ID == ID)
                {
                    itemList.Add(itm);
                }
            }
            itemList.Sort(comIteMs);
            return itemList;
        }

        public static System.Collections.Generic.IEnumerable<IvtrItem> GetEquippedItemsByID(int ID)
        {
            System.Collections.Generic.List<IvtrItem> itemList = new System.Collections.Generic.List<IvtrItem>();
            for (int i = 0; i < items.Length; ++i)
            {
                IvtrItem itm = items[i];
                // Works like GetBackpackItemsByID but for positions below BackpackOffset, and the
                // result is returned as an array.
                if (itm != null && itm.PosInInventory < BackpackOffset && itm.ID == ID)
                {
                    itemList.Add(itm);
                }
            }
            itemList.Sort(comIteMs);
            return itemList.ToArray();
        }

        /// <summary>
        /// 根据id计算出某种物品的总数
        /// </summary>
        public static int CountValidByID(int itemid)
        {
            int nCount = 0;
            for (int i = 0; i < items.Length; ++i)
            {
                IvtrItem itm = items[i];
                // Only backpack slots count, and each counts its whole stack.
                if (itm != null && itm.PosInInventory >= BackpackOffset
                    && itm.ID == itemid
                    && !itm.OutOfDate)  // 由于出过期物品不显示，因此统计个数时不应该加上出过期物品。
                {
                    nCount += itm.Count;
                }
            }
            return nCount;
        }

        /// <summary>
        /// 根据背包类型获取相应的物品
        /// </summary>
        public static IvtrItem[] GetItemsByTemplateType(ItemType type)
        {
            System.Collections.Generic.List<IvtrItem> itemList = new System.Collections.Generic.List<IvtrItem>();

            for (int i = 0; i != items.Length; i++)
            {
                if (items[i] == null)
                {
                    continue;
                }
                // Goes by the backup template's element type, across all slots, in slot order.
                if (items[i].BackupTemplate.element_type == type)
                {
                    itemList.Add(items[i]);
                }
            }
            return itemList.ToArray();
        }

        /// <summary>
        /// 根据posintion得到物品
        /// </summary>
        public static IvtrItem GetItemAt(int slot)
        {
            // A negative or too-large slot gives null instead of an index error.
            if (slot < 0 || slot >= GetCapacity())
            {
                return null;
            }
            return items[slot];
        }
        /// <summary>
        /// 获取普通类型的所有物品
        /// </summary>
        /// <returns>返回一个物品数组</returns>
        public static IvtrItem[] GetZeroTypeItems()
        {
            System.Collections.Generic.List<IvtrItem> result = new System.Collections.Generic.List<IvtrItem>();

            for (int i = 0; i < items.Length; ++i)
            {
                IvtrItem item = items[i];
                // Takes only IT_NORMAL items in backpack slots, kept in slot order without
                // sorting.
                if (null != item && item.Type == ItemType.IT_NORMAL && item.PosInInventory >= BackpackOffset)
                {
                    result.Add(item);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// 根据分类返回符合排序规则的物品
        /// </summary>
        public static IvtrItem[] GetFilteredItems(int subCategory0, int subCategory1, SortRule rule)
        {
            System.Collections.Generic.List<IvtrItem> result = new System.Collections.Generic.List<IvtrItem>();
            // An uninitialised or empty inventory gives an empty array.
            if (items == null || items.Length == 0)
            {
                return result.ToArray();
            }
            // Three filters apply. A subCategory0 of 0 takes every category. A subCategory1 of 255
            // takes every second-level category within subCategory0. Any other pair must match
            // both. Each result is sorted newest first.
            if (subCategory0 == 0)
            {
                for (int i = 0; i < items.Length; ++i)
                {
                    IvtrItem item = items[i];
                    if (null != item
                        && item.IsValidForSortRule(rule)
                        && item.PosInInventory >= BackpackOffset)
                    {
                        result.Add(item);
                    }
                }
                result.Sort(comIteMs);
            }
            else if (subCategory1 == 255)
            {
                for (int i = 0; i < items.Length; ++i)
                {
                    IvtrItem item = items[i];
                    if (null != item
                         && item.SubCategory0 == subCategory0
                        && item.IsValidForSortRule(rule)
                        && item.PosInInventory >= BackpackOffset)
                    {
                        result.Add(item);
                    }
                }
                result.Sort(comIteMs);
            }
            else
            {
                for (int i = 0; i < items.Length; ++i)
                {
                    IvtrItem item = items[i];
                    if (null != item
                        && item.SubCategory0 == subCategory0
                        && item.SubCagegory1 == subCategory1
                        && item.IsValidForSortRule(rule)
                        && item.PosInInventory >= BackpackOffset)
                    {
                        result.Add(item);
                    }
                }
                result.Sort(comIteMs);
            }

            return result.ToArray();
        }

        public static IvtrItem[] GetPageItems(int page, int subCategory0, int subCategory1, SortRule rule)
        {
            // Always returns eight entries; unused entries stay null.
            IvtrItem[] cur_items = new IvtrItem[8];
            IvtrItem[] filtered = GetFilteredItems(subCategory0, subCategory1, rule);
            // count is one-based: page 1 gives startCount 9 and endCount 17, so it takes matches 9
            // to 16, which are filtered indices 8 to 15.
            int startCount = 8 * page + 1;
            int endCount = startCount + 8;
            int k = 0, count = 0;
            // The filtered array holds no nulls, so count always equals i + 1.
            for (int i = 0; i < filtered.Length; i++)
            {
                if (filtered[i] == null) continue;
                count++;
                if (count < startCount) continue;
                if (count >= endCount) break;
                cur_items[k++] = filtered[i];
            }

            return cur_items;
        }

        public static int GetFilteredPageCount(int subCategory0, int subCategory1, SortRule rule)
        {
            int totalCount = CountFiltered(subCategory0, subCategory1, rule);
            // Rounds up: 17 matches give (17 + 7) / 8 = 3 pages, and 0 matches give 0.
            return (totalCount + PageSize - 1) / InventoryManager.PageSize;
        }

        public static int GetPageCountByName(string key)
        {
            // Rounds up in the same way, over the CountByName matches.
            int totalCount = CountByName(key);
            return (totalCount + PageSize - 1) / InventoryManager.PageSize;
        }

        public static int CountByName(string key)
        {
            // A null or empty key counts as no match.
            if (ExtendedString.IsNullOrEmpty(key))
            {
                return 0;
            }
            List<IvtrItem> itemList = new List<IvtrItem>();
            for (int i = 0; i < items.Length; ++i)
            {
                IvtrItem item = items[i];
                // Counts backpack items whose name contains key; the list is built only for its
                // count.
                if ((null != item) && item.Name.Contains(key) && (item.PosInInventory >= BackpackOffset))
                {
                    itemList.Add(item);
                }
            }

            return itemList.Count;
        }

        public static IvtrItem[] GetItemsByName(string key)
        {
            List<IvtrItem> itemList = new List<IvtrItem>();
            for (int i = 0; i < items.Length; ++i)
            {
                IvtrItem item = items[i];
                if ((null != item) && item.Name.Contains(key) && (item.PosInInventory >= BackpackOffset))
                {
                    itemList.Add(item);
                }
            }
            // Uses the same filter as CountByName, sorted newest first.
            itemList.Sort(comIteMs);
            return itemList.ToArray();
        }

        public static IvtrItem[] GetNamePageItems(int pageIdx, string key)
        {
            // Repeats the name filter and sort of GetItemsByName, then cuts one page out of the
            // result.
            List<IvtrItem> itemList = new List<IvtrItem>();
            for (int i = 0; i < items.Length; ++i)
            {
                IvtrItem item = items[i];
                if ((null != item) && item.Name.Contains(key) && (item.PosInInventory >= BackpackOffset))
                {
                    itemList.Add(item);
                }
            }
            itemList.Sort(comIteMs);
            IvtrItem[] sorted = itemList.ToArray();
            IvtrItem[] result = new IvtrItem[PageSize];

            // An empty key, or a page starting past the last match, gives a page of PageSize
            // nulls.
            if (ExtendedString.IsNullOrEmpty(key))
            {
                return result;
            }

            // Page 2 covers sorted indices 16 to 23, stopping early at the end of the matches.
            int min_index = pageIdx * PageSize;
            int max_index = min_index + PageSize;

            if (min_index >= sorted.Length)
            {
                return result;
            }

            int index = 0;
            // Bounded both by the page end and by the match count, so the last page may be
            // part-filled.
            for (int i = min_index; (i < max_index && i < sorted.Length); ++i)
            {
                result[index++] = sorted[i];
                if (index >= PageSize)
                {
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// 根据类型 分类 返回所有物品总数
        /// </summary>
        public static int CountFiltered(int subCategory0, int subCategory1, SortRule rule)
        {
            System.Collections.Generic.List<IvtrItem> itemList = new System.Collections.Generic.List<IvtrItem>();

            // Uses the same three filters as GetFilteredItems, without sorting, so page counts
            // agree with what paging returns.
            if (subCategory0 == 0)
            {
                for (int i = 0; i < items.Length; ++i)
                {
                    IvtrItem item = items[i];
                    if (item != null
                        && item.IsValidForSortRule(rule)
                        && item.PosInInventory >= BackpackOffset)
                    {
                        itemList.Add(item);
                    }
                }
            }
            else if (subCategory1 == 255)
            {
                for (int i = 0; i < items.Length; ++i)
                {
                    IvtrItem item = items[i];
                    if (item != null
                         && item.SubCategory0 == subCategory0
                        && item.IsValidForSortRule(rule)
                        && item.PosInInventory >= BackpackOffset)
                    {
                        itemList.Add(item);
                    }
                }
            }
            else
            {
                for (int i = 0; i < items.Length; ++i)
                {
                    IvtrItem item = items[i];
                    if (item != null
                        && item.SubCategory0 == subCategory0
                        && item.SubCagegory1 == subCategory1
                        && item.IsValidForSortRule(rule)
                        && item.PosInInventory >= BackpackOffset)
                    {
                        itemList.Add(item);
                    }
                }
            }

            return itemList.Count;

        }

        public static void Clear()
        {
            // Resets the used count and the new-item map and nulls every slot, but keeps the array
            // and capacity; no slot delegates fire.
            SetUsedCount(0);
            _new_items.Clear();
            if (items == null)
                return;
            for (int i = 0; i < GetCapacity(); ++i)
            {
                items[i] = null;
            }
        }

        public static int GetCapacity() { return _iCapacity; }
        static void SetInventoryCapacity(int value) { _iCapacity = value; }

        public static int GetUsedCount() { return _nItem; }

        /// <summary>
        /// This is public, so callers can set the used count directly; PlaceItem and SetItemCount
        /// read and write it through here.
        /// </summary>
        public static void SetUsedCount(int value) { _nItem = value; }

        public static int GetPageCount()
        {
            // Pages are counted from the used backpack count, not from any filter: 9 items give 2
            // pages.
            return (GetUsedCount() + PageSize - 1) / PageSize;
        }
    }

    /// <summary>
    /// Static per-location lookups of watch position and start and end animation values, read from
    /// WearLocationAnimationConfig.
    /// </summary>
    class WearLocationCache
    {
        /// <summary>
        /// Keyed by wear location, and filled once from config in the static constructor.
        /// </summary>
        static Dictionary<int, int> watch_positions = new Dictionary<int, int>();

        static Dictionary<int, int> start_animations = new Dictionary<int, int>();
        static Dictionary<int, int> end_animations = new Dictionary<int, int>();
        /// <summary>
        /// Set when the config is missing; every lookup then returns 0.
        /// </summary>
        static bool nonDefine = false;

        /// <summary>
        /// Runs once, before the class is first used.
        /// </summary>
        static WearLocationCache()
        {
            var loc_ani_config = Config.Item<WearLocationAnimationConfig>();
            if (loc_ani_config == null)
            {
                nonDefine = true;
                return;
            }
            // The lookup arrays are read by the same index as locations: animations[0] holds the
            // start animations and animations[1] the end ones.
            var location_count = loc_ani_config.locations.Length;
            for (int i = 0; i < location_count; ++i)
            {
                int loc = loc_ani_config.locations[i];
                watch_positions[loc] = loc_ani_config.watch_positions[i];

                start_animations[loc] = loc_ani_config.animations[0][i];
                end_animations[loc] = loc_ani_config.animations[1][i];
            }

        }

        public static int GetWatchPosition(int loc)
        {
            if (nonDefine)
            {
                return 0;
            }
            return ExtendedIDictionary.Get<int, int>(watch_positions, loc);
        }

        public static int GetAnimation(int loc, int type)
        {
            if (nonDefine)
            {
                return 0;
            }
            // A type of 0 picks the start animation; any other value picks the end one.
            var dict = type == 0 ? start_animations : end_animations;
            int result = ExtendedIDictionary.Get<int, int>(dict, loc);
            return result;
        }
    }
}
