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
        public class ActionItem {}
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
        public void a(List<string> paths, List<int> priorities)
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
        public List<MBDlgBase> c(MBDialog.i layer)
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
