using System;
using System.Collections;
using System.Collections.Generic;
using App.Transforms;
using UnityEngine;

namespace App
{
    /// <summary>
    /// Loads the screens by the type of their component: the interface level named after the type is
    /// fetched and assembled when no loaded screen holds that component, and the caller gets the
    /// component once it is up.
    /// </summary>
    public class UIComponentLoader
    {
        /// <summary>
        /// One entry of an action menu: the check that tells whether the panel it stands for is
        /// open. Two entries are equal when they wrap the same check.
        /// </summary>
        public class ActionItem
        {
            private Func<bool> isOpen;

            public ActionItem(Func<bool> isOpen)
            {
                this.isOpen = isOpen;
            }

            public bool IsOpen()
            {
                return isOpen != null && isOpen();
            }

            public override bool Equals(object obj)
            {
                ActionItem other = obj as ActionItem;
                return other != null && Equals(isOpen, other.isOpen);
            }

            public override int GetHashCode()
            {
                return isOpen == null ? 0 : isOpen.GetHashCode();
            }
        }

        /// <summary>
        /// Told true when a panel of the menu opens and false when the last one closes.
        /// </summary>
        public delegate void ActionMenuCallback(bool opened);

        private class ActionMenu
        {
            public List<ActionItem> Items;

            public ActionMenuCallback Callback;

            public bool Opened;
        }

        private Dictionary<string, ActionMenu> _actionMenus = new Dictionary<string, ActionMenu>();
        /// <summary>
        /// The game whose coroutine watches the action menus; null while none does, or once that game is
        /// gone.
        /// </summary>
        private Game _actionMenuWatcher;
        private static UIComponentLoader _instance = new UIComponentLoader();
        private Dictionary<string, int> _priorities = new Dictionary<string, int>();
        private bool _manifestLoaded;

        public static UIComponentLoader GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// Takes the interface levels the manifest lists, with their download priorities.
        /// </summary>
        public void SetManifest(List<string> paths, List<int> priorities)
        {
            _priorities.Clear();
            for (int index = 0; index < paths.Count && index < priorities.Count; index++)
            {
                _priorities[paths[index]] = priorities[index];
            }
            _manifestLoaded = true;
        }

        /// <summary>
        /// Makes the deferred screens fetched before downloadable again, for a new session.
        /// </summary>
        public static void Reload()
        {
            InterfaceBundle.RequeueCached();
        }

        /// <summary>
        /// Lets the interface bundles start over for the world being entered.
        /// </summary>
        public static void Clear()
        {
            InterfaceBundle.Initialize();
        }

        /// <summary>
        /// Waits until the manifest is known, so that screens can be loaded.
        /// </summary>
        public IEnumerator Init()
        {
            while (!_manifestLoaded)
            {
                yield return null;
            }
        }

        public IEnumerator Load(Type type)
        {
            return _Load(type, null, false);
        }

        public void Load(Type type, Action<Component> callback)
        {
            Game.StartCoroutine(_Load(type, callback, false));
        }

        public IEnumerator Show(Type type)
        {
            return _Load(type, null, true);
        }

        public void Show(Type type, Action<Component> callback)
        {
            Game.StartCoroutine(_Load(type, callback, true));
        }

        /// <summary>
        /// The dialogs shown in a layer.
        /// </summary>
        public List<MBDlgBase> GetShownDialogs(MBDialog.ScreenLayer layer)
        {
            List<MBDlgBase> shown = new List<MBDlgBase>();
            foreach (MBDialog dialog in UnityEngine.Object.FindObjectsOfType(typeof(MBDialog)))
            {
                MBDlgBase dlg = dialog.GetComponent<MBDlgBase>();
                if (dialog.layer == layer && dlg != null && dlg.IsShow())
                {
                    shown.Add(dlg);
                }
            }
            return shown;
        }

        /// <summary>
        /// Whether a dialog of either layer is shown over the screen.
        /// </summary>
        public bool IsDialogShown()
        {
            return GetShownDialogs(MBDialog.ScreenLayer.b).Count > 0 || GetShownDialogs(MBDialog.ScreenLayer.c).Count > 0;
        }

        /// <summary>
        /// Watches the panels of an action menu under its key; the callback hears when one of them
        /// opens or all of them close. A key given again replaces its menu.
        /// </summary>
        public void AddActionMenu(string key, List<ActionItem> items, ActionMenuCallback callback)
        {
            ActionMenu menu = new ActionMenu();
            menu.Items = items;
            menu.Callback = callback;
            _actionMenus[key] = menu;
            _UpdateActionMenu(menu);
            if (_actionMenuWatcher == null)
            {
                _actionMenuWatcher = Game.Instance;
                Game.StartCoroutine(_WatchActionMenus());
            }
        }

        /// <summary>
        /// Stops watching the action menu under the key.
        /// </summary>
        public void RemoveActionMenu(string key)
        {
            _actionMenus.Remove(key);
        }

        /// <summary>
        /// Checks the watched action menus once a frame, while there are any, and tells those whose
        /// open state changed.
        /// </summary>
        private IEnumerator _WatchActionMenus()
        {
            yield return null;
            while (_actionMenus.Count > 0)
            {
                foreach (ActionMenu menu in new List<ActionMenu>(_actionMenus.Values))
                {
                    _UpdateActionMenu(menu);
                }
                yield return null;
            }
            _actionMenuWatcher = null;
        }

        private static void _UpdateActionMenu(ActionMenu menu)
        {
            bool opened = false;
            foreach (ActionItem item in menu.Items)
            {
                if (item.IsOpen())
                {
                    opened = true;
                    break;
                }
            }
            if (opened != menu.Opened)
            {
                menu.Opened = opened;
                if (menu.Callback != null)
                {
                    menu.Callback(opened);
                }
            }
        }

        private static Component _Find(Type type)
        {
            GameObject root = UIRootObjectMananger.GetRoot(type.Name);
            if (root == null)
            {
                return null;
            }
            Component[] found = root.GetComponentsInChildren(type, true);
            return found.Length > 0 ? found[0] : null;
        }

        private IEnumerator _Load(Type type, Action<Component> callback, bool show)
        {
            Component component = _Find(type);
            if (component == null)
            {
                string levelName = type.Name;
                if (InterfaceBundle.GetBundle(levelName) == null)
                {
                    yield return Game.StartCoroutine(InterfaceBundle.LoadLevel(levelName, false));
                }
                // A load of the same screen begun earlier may still be downloading it; a failed
                // download is not waited for.
                InterfaceBundle pending = InterfaceBundle.GetBundle(levelName);
                while (pending != null && !pending.IsDownloaded() && !(pending.Download() != null && pending.Download().isDone && !pending.Download().noerror))
                {
                    yield return null;
                }
                yield return Game.StartCoroutine(InterfaceBundle.LoadLevel(levelName));
                component = _Find(type);
            }
            if (component == null)
            {
                Debug.LogError("UIComponentLoader: no screen holds " + type.Name);
                yield break;
            }
            if (show)
            {
                MBDlgBase dialog = component as MBDlgBase;
                if (dialog != null)
                {
                    dialog.Show(true);
                }
                else
                {
                    NGUITools.SetActive(component.gameObject, true);
                }
            }
            if (callback != null)
            {
                callback(component);
            }
        }
    }
}
