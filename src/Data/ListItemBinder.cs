/*
 * Keeps one shared registry that links a string key to a list view and to the callbacks used to
 * search, select and reach into that view's items. Bind stores each entry in two dictionaries, one
 * by key and one by list view. Methods called with a key (TryActivateByName, TryFindItem,
 * AddItemBinding) and methods called with an item or view (FindItemChild, NotifyItemBound,
 * ClearGlitter) therefore reach the same BindingEntry object. Most lookups by key return false or
 * do nothing until something is bound under that key. Entries whose list view is null are dropped
 * only when TryGetEntry next looks them up.
 */
using System.Collections.Generic;
using App;
using App.Avatars;
using LANRAREL;
using UnityEngine;

namespace Data
{
    public class ListItemBinder
    {

        /// <summary>
        /// A request to run ItemCallback on list items that the entry's Filter accepts for any one
        /// of Indices, each test using SearchMode.
        /// </summary>
        private class ItemBinding
        {

            /// <summary>
            /// Each value is passed in turn as the filter's int argument; null makes the binding
            /// match nothing.
            /// </summary>
            public int[] Indices;

            public Metadata.PlayerGuideStep.ListItemGlitter.SeachType SearchMode;

            public ItemBoundCallback ItemCallback;
        }

        /// <summary>
        /// State for one bound list view; the same instance sits in both lookup dictionaries, so a
        /// change made through either one is seen through the other.
        /// </summary>
        private class BindingEntry
        {

            public UIListView ListView;

            /// <summary>
            /// Optional; when it is absent or returns null, FindItemChild falls back to
            /// Transform.Find.
            /// </summary>
            public ChildLocator ChildFinder;

            /// <summary>
            /// TryFindItem calls this unconditionally, so entries searched that way need one;
            /// TryActivateByName and NotifyItemBound treat null as matching nothing.
            /// </summary>
            public ItemFilter Filter;

            /// <summary>
            /// The key passed to Bind; ClearGlitter hands it to GlitterManager.StopGlitter.
            /// </summary>
            public string Key;

            /// <summary>
            /// When set, TryActivateByName calls this instead of the default SelectItem.
            /// </summary>
            public ItemSelectCallback SelectHandler;

            public ChangedHandler OnChanged;

            /// <summary>
            /// Keyed by click id; AddItemBinding replaces an existing binding that has the same id.
            /// </summary>
            public Dictionary<string, ItemBinding> ItemBindings = new Dictionary<string, ItemBinding>();
        }

        /// <summary>
        /// The int is whatever the caller supplies: the scene index from the lookups, or a binding
        /// index from NotifyItemBound.
        /// </summary>
        public delegate bool ItemFilter(RefreshableGroup scrolview, Metadata.PlayerGuideStep.ListItemGlitter.SeachType type, int columnCount);

        public delegate GameObject ChildLocator(UIListItemBase listitem, string treePath);

        public delegate void ItemSelectCallback(IRefreshable listItem);

        /// <summary>
        /// NotifyItemBound always passes -1 as index.
        /// </summary>
        public delegate void ItemBoundCallback(IRefreshable item, UIListItemBase listitem, int index);

        public delegate void ChangedHandler();

        public ListItemBinder.ChangedHandler Changed;

        /// <summary>
        /// The single shared instance returned by GetInstance, created together with the type.
        /// </summary>
        private static ListItemBinder instance = new ListItemBinder();

        /// <summary>
        /// Pruned by TryGetEntry(string) when an entry's list view is null.
        /// </summary>
        private Dictionary<string, ListItemBinder.BindingEntry> entriesByKey = new Dictionary<string, ListItemBinder.BindingEntry>();

        /// <summary>
        /// A second index onto the same entries, pruned separately, so a stale entry can remain in
        /// one map after it has left the other.
        /// </summary>
        private Dictionary<UIListView, ListItemBinder.BindingEntry> entriesByListView = new Dictionary<UIListView, ListItemBinder.BindingEntry>();

        /// <summary>
        /// Selects the first item, in list order, whose data the filter accepts for type and
        /// sceneIndex, and returns whether one was found. It reads entriesByKey directly, so stale
        /// entries are not pruned here.
        /// </summary>
        public bool TryActivateByName(string name, int sceneIndex, Metadata.PlayerGuideStep.ListItemGlitter.SeachType type)
        {
            ListItemBinder.BindingEntry entry;
            if (this.entriesByKey.TryGetValue(name, out entry))
            {
                for (int i = 0; i < entry.ListView.Length; i++)
                {
                    if (entry.Filter != null && entry.Filter(entry.ListView[i].GetData(), type, sceneIndex))
                    {
                        if (entry.SelectHandler != null)
                        {
                            entry.SelectHandler(entry.ListView[i]);
                        }
                        else
                        {
                            this.SelectItem(entry.ListView[i]);
                        }
                        // Stops at the first match, so at most one item is selected per call.
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true on the first item the filter accepts, but sets listItem only when that item
        /// has a UIListItemBase. A true result can therefore come with a null listItem, and callers
        /// must check both.
        /// </summary>
        public bool TryFindItem(int sceneIndex, string name, out IRefreshable listItem, Metadata.PlayerGuideStep.ListItemGlitter.SeachType type)
        {
            ListItemBinder.BindingEntry entry = null;
            listItem = null;
            if (!this.TryGetEntry(name, out entry))
            {
                return false;
            }
            for (int i = 0; i < entry.ListView.Length; i++)
            {
                if (entry.Filter(entry.ListView[i].GetData(), type, sceneIndex))
                {
                    if (entry.ListView[i].GetListItem() != null)
                    {
                        listItem = entry.ListView[i];
                        return true;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null when the item has no UIListItemBase, and the item's own GameObject for a
        /// null or empty path; otherwise it returns the child found for the path.
        /// </summary>
        public GameObject FindItemChild(IRefreshable listItem, string treePath)
        {
            UIListItemBase itemBase = listItem.GetListItem();
            if (itemBase == null)
            {
                return null;
            }
            ListItemBinder.BindingEntry entry = null;
            GameObject gameObject = null;
            if (string.IsNullOrEmpty(treePath))
            {
                gameObject = itemBase.gameObject;
            }
            else
            {
                if (this.TryGetEntry(listItem.GetListView(), out entry) && entry.ChildFinder != null)
                {
                    gameObject = entry.ChildFinder(itemBase, treePath);
                }
                // Also reached when the item's list view has no entry or no locator;
                // Transform.Find resolves slash-separated paths relative to the item.
                if (gameObject == null)
                {
                    Transform transform = itemBase.transform.Find(treePath);
                    if (transform != null)
                    {
                        gameObject = transform.gameObject;
                    }
                }
            }
            return gameObject;
        }

        /// <summary>
        /// Does nothing when the key is unbound; a later Bind under the same key creates a new
        /// entry and drops handlers added here.
        /// </summary>
        public void AddChangedListener(string stepIDText, ListItemBinder.ChangedHandler onEndEventHandler)
        {
            ListItemBinder.BindingEntry entry = null;
            if (this.TryGetEntry(stepIDText, out entry))
            {
                entry.OnChanged += onEndEventHandler;
            }
        }

        public void RemoveChangedListener(string stepIDText, ListItemBinder.ChangedHandler onEndEventHandler)
        {
            ListItemBinder.BindingEntry entry = null;
            if (this.TryGetEntry(stepIDText, out entry))
            {
                entry.OnChanged -= onEndEventHandler;
            }
        }

        /// <summary>
        /// Looks up the key this view was bound under; an unbound view does nothing.
        /// </summary>
        public void ClearGlitter(UIListView scrollView)
        {
            ListItemBinder.BindingEntry entry = null;
            if (!this.TryGetEntry(scrollView, out entry))
            {
                return;
            }
            GlitterManager.GetInstance().StopGlitter(entry.Key);
        }

        /// <summary>
        /// Silently ignored when searchKey is not bound, so Bind must come first, and a later Bind
        /// for that key discards this binding.
        /// </summary>
        public void AddItemBinding(string clickID, ListItemBinder.ItemBoundCallback itemEvent, int[] indexs, string searchKey, Metadata.PlayerGuideStep.ListItemGlitter.SeachType type)
        {
            ListItemBinder.BindingEntry entry = null;
            if (!this.TryGetEntry(searchKey, out entry))
            {
                return;
            }
            // Removing before Add makes re-registration replace the old binding rather than throw
            // on a duplicate id.
            entry.ItemBindings.Remove(clickID);
            entry.ItemBindings.Add(clickID, new ListItemBinder.ItemBinding
            {
                Indices = indexs,
                ItemCallback = itemEvent,
                SearchMode = type
            });
        }

        /// <summary>
        /// Removes clickID from every entry, whatever key it was added under; missing ids are
        /// ignored.
        /// </summary>
        public void RemoveItemBindings(string clickID)
        {
            foreach (KeyValuePair<string, ListItemBinder.BindingEntry> current in this.entriesByKey)
            {
                current.Value.ItemBindings.Remove(clickID);
            }
        }

        /// <summary>
        /// For an item just bound to a list item, runs every binding of its view's entry that
        /// matches. Example: Indices {3, 5} calls Filter with 3, and with 5 only if 3 fails; a
        /// match runs ItemCallback once, with index -1.
        /// </summary>
        public void NotifyItemBound(IRefreshable item, UIListItemBase listitem)
        {
            if (item == null)
            {
                return;
            }
            ListItemBinder.BindingEntry entry = null;
            if (!this.TryGetEntry(item.GetListView(), out entry))
            {
                return;
            }
            // Callbacks run while ItemBindings is enumerated, so a callback that adds or removes
            // bindings on this entry makes the loop throw InvalidOperationException.
            foreach (KeyValuePair<string, ListItemBinder.ItemBinding> current in entry.ItemBindings)
            {
                int val = -1;
                bool matched = false;
                if (current.Value.Indices != null && entry.Filter != null)
                {
                    for (int i = 0; i < current.Value.Indices.Length; i++)
                    {
                        if (entry.Filter(item.GetData(), current.Value.SearchMode, current.Value.Indices[i]))
                        {
                            matched = true;
                            break;
                        }
                    }
                }
                if (matched)
                {
                    current.Value.ItemCallback(item, listitem, val);
                }
            }
        }

        /// <summary>
        /// The default selection, used when the entry has no SelectHandler; subclasses can override
        /// it.
        /// </summary>
        protected virtual void SelectItem(IRefreshable listItem)
        {
            listItem.GetListView().CurrentSelectedItem = listItem;
        }

        /// <summary>
        /// Returns true only for an entry with a non-null ListView; a stale entry is removed from
        /// entriesByKey alone.
        /// </summary>
        private bool TryGetEntry(string stepIDText, out ListItemBinder.BindingEntry glitterInfo)
        {
            glitterInfo = null;
            if (this.entriesByKey.ContainsKey(stepIDText))
            {
                glitterInfo = this.entriesByKey[stepIDText];
                if (glitterInfo != null && glitterInfo.ListView != null)
                {
                    return true;
                }
                this.entriesByKey.Remove(stepIDText);
            }
            return false;
        }

        /// <summary>
        /// The same check for the list-view map; a removal here leaves entriesByKey untouched.
        /// </summary>
        private bool TryGetEntry(UIListView scrollView, out ListItemBinder.BindingEntry glitterInfo)
        {
            glitterInfo = null;
            if (this.entriesByListView.ContainsKey(scrollView))
            {
                glitterInfo = this.entriesByListView[scrollView];
                if (glitterInfo != null && glitterInfo.ListView != null)
                {
                    return true;
                }
                this.entriesByListView.Remove(scrollView);
            }
            return false;
        }

        /// <summary>
        /// Registers a fresh entry under stepIDText and scrollView and replaces any earlier entry
        /// for either, which discards that entry's item bindings and change listeners.
        /// </summary>
        public void Bind(string stepIDText, UIListView scrollView, ListItemBinder.ItemFilter onSearchEventHandler, ListItemBinder.ChildLocator onSearchSubItemEventHandler, ListItemBinder.ItemSelectCallback onHintEventHandler)
        {
            this.entriesByKey.Remove(stepIDText);
            this.entriesByKey.Add(stepIDText, new ListItemBinder.BindingEntry
            {
                Key = stepIDText,
                Filter = onSearchEventHandler,
                ListView = scrollView,
                SelectHandler = onHintEventHandler,
                ChildFinder = onSearchSubItemEventHandler
            });
            this.entriesByListView.Remove(scrollView);
            // Reads the entry back from entriesByKey so both maps share the one new instance.
            this.entriesByListView.Add(scrollView, this.entriesByKey[stepIDText]);
        }

        public static ListItemBinder GetInstance()
        {
            return ListItemBinder.instance;
        }
    }
}
