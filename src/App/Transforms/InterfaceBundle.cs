/*
 * Downloads and assembles Unity UI scenes that are packed as asset bundles under interfaces/.
 * LoadInterfaces reads the interfaces/ui.xml manifest. It fetches every priority-0 bundle at once
 * and records the rest as deferred. LoadLevel with a progress flag later fetches a deferred bundle
 * on demand, while the one-argument LoadLevel assembles a fetched scene, runs one-time starters
 * under its root and releases the bundle. The static bundles map and the pending and deferred path
 * sets are shared by all these coroutines, and LoadInterfaces clears all three, so calling it
 * again discards everything recorded so far.
 */
namespace App.Transforms
{
    using App.Avatars;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Each instance tracks one UI bundle: its main asset, the WebItem that fetched it, the level
    /// name used for script progress, and the downloaded and finished flags that LoadLevel and
    /// Progress read.
    /// </summary>
    internal class InterfaceBundle
    {
        private UnityEngine.Object asset;
        private WebItem download;
        private string levelName;
        /// <summary>
        /// Set once the bundle's bytes arrived without error; LoadLevel refuses to assemble the
        /// scene until this is true.
        /// </summary>
        private bool downloaded;
        /// <summary>
        /// Set after the scene was assembled and the bundle released; Progress then reports 1 even
        /// though the download reference has been cleared.
        /// </summary>
        private bool finished;
        /// <summary>
        /// LoadInterfaces keys bundles by the manifest path as written, while GetBundle and the
        /// three-argument LoadLevel use the lowercase interfaces/&lt;name&gt;.unity3d form, so only
        /// lowercase manifest paths are found by name.
        /// </summary>
        private static Dictionary<string, InterfaceBundle> bundles = new Dictionary<string, InterfaceBundle>();
        /// <summary>
        /// Paths that still need downloading; the success callback in the three-argument LoadLevel
        /// removes entries from it.
        /// </summary>
        private static HashSet<string> pendingPaths = new HashSet<string>();
        /// <summary>
        /// Every manifest path whose priority is not 0. RequeueCached uses it to refill
        /// pendingPaths, and LoadLevel uses it to tell a known deferred bundle from an unknown
        /// name.
        /// </summary>
        private static HashSet<string> deferredPaths = new HashSet<string>();

        public InterfaceBundle(UnityEngine.Object asset, WebItem download)
        {
            this.SetAsset(asset);
            this.SetDownload(download);
        }

        /// <summary>
        /// downloads counts the bundle requests that are still outstanding, and each callback
        /// lowers it. The wait below therefore ends only once the manifest is handled and every
        /// requested bundle has reported back; bundles that report an error are skipped afterwards.
        /// </summary>
        public static IEnumerator LoadInterfaces()
        {
            List<PendingBundle> loaded = new List<PendingBundle>();
            bool ready = false;
            int downloads = 0;
            pendingPaths.Clear();
            deferredPaths.Clear();
            bundles.Clear();
            Game.TryDownload("interfaces/ui.xml", delegate (WebItem web) {
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream(web.bytes))
                {
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
                    {
                        Mono.Xml.SmallXmlParser parser = new Mono.Xml.SmallXmlParser();
                        UiManifestParser handler = new UiManifestParser();
                        parser.Parse(reader, handler);
                    }
                }
                // Paths and Priorities are read with the same index, so each ui element needs both
                // a path and a priority attribute, or the pairing shifts.
                int index = 0;
                while (index < UiManifestParser.Paths.Count)
                {
                    // path is declared inside the loop body, so each download callback captures
                    // its own value rather than the last one.
                    string path = UiManifestParser.Paths[index];
                    if (UiManifestParser.Priorities[index] == 0)
                    {
                        downloads++;
                        Game.TryDownloadAssetBundle(path, delegate (WebItem webitem) {
                            downloads--;
                            loaded.Add(new PendingBundle(webitem, path));
                        }, LoadPhase.Done);
                    }
                    else
                    {
                        // Bundles with any other priority are not fetched now; they are remembered
                        // as both pending and deferred, for loading on demand.
                        pendingPaths.Add(path);
                        deferredPaths.Add(path);
                    }
                    index++;
                }
                UIComponentLoader.GetInstance().SetManifest(UiManifestParser.Paths, UiManifestParser.Priorities);
                // Set only after every priority-0 request has been issued and counted, so the wait
                // cannot see downloads at zero before the requests exist.
                ready = true;
                web.Dispose();
            });
            while (!ready || (downloads != 0))
            {
                yield return null;
            }
            // Bundles are registered one at a time, and each waits first for the level scripts
            // named by its path's base name. bundles.Add throws if the manifest lists the same
            // path twice.
            foreach (PendingBundle pending in loaded)
            {
                if (pending.Item.noerror)
                {
                    InterfaceBundle item = new InterfaceBundle(pending.Item.assetBundle.mainAsset, pending.Item);
                    yield return Game.StartCoroutine(LevelScripts.Load(FileNameHelper.GetBaseName(pending.Path), Game.Instance.language));
                    bundles.Add(pending.Path, item);
                    item.SetDownloaded(true);
                }
            }
        }

        /// <summary>
        /// The type of the world entered last; None before the first one (the update info shows
        /// before the login).
        /// </summary>
        private static Metadata.WorldType CurrentWorldType()
        {
            GameWorld world = GameWorld.GetWorldHost();
            return world == null ? Metadata.WorldType.None : world.GetWorldType();
        }

        /// <summary>
        /// Returns early when no bundle is registered, or when a top-level root for the level
        /// already exists, in which case that root is reactivated instead. It also returns early
        /// when the bytes never arrived, showing the weak-network message box.
        /// </summary>
        public static IEnumerator LoadLevel(string levelName)
        {
            InterfaceBundle bundle = GetBundle(levelName);
            if (bundle == null)
            {
                yield break;
            }
            if (UIRootObjectMananger.ContainsKey(levelName) && ((UIRootObjectMananger.GetRoot(levelName) != null) && (UIRootObjectMananger.GetRoot(levelName).transform != null)) && (UIRootObjectMananger.GetRoot(levelName).transform.parent == null))
            {
                UIRootObjectMananger.GetRoot(levelName).SetActive(true);
                UnityEngine.Debug.Log("Level:" + levelName + ", has already been assembled!");
                yield break;
            }
            if (!bundle.IsDownloaded())
            {
                Initialize();
                global::Chat.MessageBoxService.Show(global::Chat.ConfigProvider.GetInstance().GetCommonString().weak_network, global::Chat.Popup.PopupStyle.Normal, true);
                yield break;
            }
            UnityEngine.Debug.Log(" UIObject: Loading:" + levelName + "........");
            Application.LoadLevelAdditive(levelName);
            // The world type is captured before the wait so that a world change during loading can
            // be detected afterwards.
            Metadata.WorldType worldType = CurrentWorldType();
            yield return Game.StartCoroutine(LevelScripts.WaitForStart(levelName));
            // If the player entered a world of another type while the scripts were starting, the
            // new root is destroyed and unregistered, and the bundle stays unreleased and
            // unfinished.
            if (CurrentWorldType() != worldType)
            {
                if (UIRootObjectMananger.ContainsKey(levelName))
                {
                    GameObject rootObject = UIRootObjectMananger.GetRoot(levelName);
                    if (rootObject != null)
                    {
                        UnityEngine.Object.DestroyImmediate(rootObject);
                    }
                    UIRootObjectMananger.Remove(levelName);
                }
                yield break;
            }
            if (UIRootObjectMananger.ContainsKey(levelName))
            {
                GameObject root = UIRootObjectMananger.GetRoot(levelName);
                if (root != null)
                {
                    // The true argument includes inactive children, so starters on disabled
                    // objects also get StartOnce.
                    foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
                    {
                        IOneTimeStarter onceBehaviour = behaviour as IOneTimeStarter;
                        if (onceBehaviour != null)
                        {
                            onceBehaviour.StartOnce();
                        }
                    }
                }
            }
            WebItem item = bundle.Download();
            if (item != null)
            {
                if (item.assetBundle != null)
                {
                    // Unload(false) drops the bundle data but keeps the objects already loaded
                    // from it, which the assembled scene still uses.
                    item.assetBundle.Unload(false);
                }
                item.Dispose();
            }
            bundle.SetFinished(true);
            bundle.SetDownload(null);
            UnityEngine.Debug.Log("Level:" + levelName + ", has been assembled!");
        }

        /// <summary>
        /// Same as LoadLevel(levelName, true) with an empty UI list, so the progress watcher tracks
        /// only this bundle.
        /// </summary>
        public static IEnumerator LoadLevelWithProgress(string levelName)
        {
            return LoadLevel(levelName, true);
        }

        public static IEnumerator LoadLevel(string levelName, bool progressBar)
        {
            return LoadLevel(levelName, progressBar, new string[0]);
        }

        /// <summary>
        /// Fetches a deferred UI bundle on demand. Both the lowercase and the as-given path are
        /// checked; for example, Shop gives interfaces/shop.unity3d and interfaces/Shop.unity3d. A
        /// pending path is always fetched; otherwise the bundle is fetched only if it is deferred
        /// and has no registered root.
        /// </summary>
        public static IEnumerator LoadLevel(string levelName, bool progressBar, string[] uis)
        {
            string originalName = levelName;
            levelName = levelName.ToLower();
            string bundlePath = "interfaces/" + levelName + ".unity3d";
            string originalPath = "interfaces/" + originalName + ".unity3d";
            if (!pendingPaths.Contains(bundlePath) && !pendingPaths.Contains(originalPath))
            {
                if ((UIRootObjectMananger.GetRoot(levelName) != null) || (!deferredPaths.Contains(bundlePath) && !deferredPaths.Contains(originalPath)))
                {
                    UnityEngine.Debug.Log("UI " + levelName + " does not exist or has been downloaded");
                    yield break;
                }
                // Queued under the lowercase name, matching the path that the success callback
                // removes.
                QueueDownload(levelName);
            }
            // This placeholder replaces any entry stored under the path, so GetBundle and the
            // progress watcher can see it while the download runs.
            InterfaceBundle bundleRef = new InterfaceBundle(null, null);
            bundleRef.SetLevelName(levelName);
            bundles[bundlePath] = bundleRef;
            UnityEngine.Debug.Log("DownloadUI:Real Download UI:" + levelName);
            // Scripts load alongside the bundle download, and both are awaited at the end.
            Coroutine scriptCoroutine = Game.StartCoroutine(LevelScripts.Load(levelName, Game.Instance.language));
            WebItem download = Game.TryDownloadAssetBundle(bundlePath, delegate (WebItem web) {
                if (web.noerror)
                {
                    AssetBundle assetBundle = web.assetBundle;
                    bundleRef.SetAsset(assetBundle.mainAsset);
                    bundleRef.SetDownload(web);
                    // Both spellings are removed, because the manifest path may differ in case
                    // from the lowercase one.
                    pendingPaths.Remove(bundlePath);
                    pendingPaths.Remove(originalPath);
                    bundleRef.SetDownloaded(true);
                }
            }, LoadPhase.Done);
            // Stored before the callback fires so that Progress and IsReady can read the download
            // while it is still in flight.
            bundleRef.SetDownload(download);
            // The progress watcher is skipped for uiloadingsmall and when there is no UI list or
            // no progress flag.
            if (((uis != null) && progressBar) && ("uiloadingsmall" != levelName))
            {
                List<InterfaceBundle> dependencies = new List<InterfaceBundle>();
                foreach (string dependencyName in uis)
                {
                    // Names are compared with this level case-insensitively so the bundle is not
                    // counted twice; names without a registered bundle are left out.
                    if (!ExtendedString.IsNullOrEmpty(dependencyName) && (dependencyName.ToLower() != levelName))
                    {
                        InterfaceBundle dependency = GetBundle(dependencyName);
                        if (dependency != null)
                        {
                            dependencies.Add(dependency);
                        }
                    }
                }
                dependencies.Add(bundleRef);
                // Not awaited; it runs on its own until every listed bundle is ready.
                Game.StartCoroutine(WaitUntilReady(dependencies.ToArray()));
            }
            yield return scriptCoroutine;
            yield return download.WaitForDownload();
            UnityEngine.Debug.Log("UI : " + levelName + " Downloaded successfully!");
        }

        public static void Initialize()
        {
        }

        /// <summary>
        /// After this, the next LoadLevel with a progress flag fetches a deferred bundle again,
        /// even if a root for it already exists.
        /// </summary>
        public static void RequeueCached()
        {
            foreach (string str in deferredPaths)
            {
                pendingPaths.Add(str);
            }
        }

        /// <summary>
        /// Adds the path with the name exactly as given, without lowercasing it.
        /// </summary>
        public static void QueueDownload(string t)
        {
            pendingPaths.Add("interfaces/" + t + ".unity3d");
        }

        /// <summary>
        /// The name is lowercased before the lookup, and the method returns null when nothing is
        /// stored under that path.
        /// </summary>
        public static InterfaceBundle GetBundle(string t)
        {
            InterfaceBundle bundle;
            bundles.TryGetValue("interfaces/" + t.ToLower() + ".unity3d", out bundle);
            return bundle;
        }

        /// <summary>
        /// Polls every 0.05 seconds and ends only when IsReady holds for all targets.
        /// </summary>
        private static IEnumerator WaitUntilReady(InterfaceBundle[] targets)
        {
            while (true)
            {
                float progress = 0f;
                foreach (InterfaceBundle bundle in targets)
                {
                    progress += bundle.Progress();
                }
                progress /= (float) targets.Length;
                bool allReady = true;
                foreach (InterfaceBundle bundle in targets)
                {
                    if (!bundle.IsReady())
                    {
                        allReady = false;
                    }
                }
                if (allReady)
                {
                    yield break;
                }
                yield return new WaitForSeconds(0.05f);
            }
        }

        /// <summary>
        /// Download progress is weighted 0.4 and script loading 0.6; for example, a download at 0.5
        /// and scripts at 0.25 give 0.2 + 0.15 = 0.35. A finished bundle reports 1, and one without
        /// a download reports 0.
        /// </summary>
        public float Progress()
        {
            if (this.IsFinished())
            {
                return 1f;
            }
            if (this.Download() == null)
            {
                return 0f;
            }
            return ((this.Download().progress * 0.4f) + (LevelScripts.GetProgress(this.LevelName()) * 0.6f));
        }

        /// <summary>
        /// Ready requires a completed, error-free download and loaded level scripts; a bundle whose
        /// download reference is cleared is not ready.
        /// </summary>
        public bool IsReady()
        {
            if (this.Download() == null)
            {
                return false;
            }
            return ((this.Download().isDone && this.Download().noerror) && LevelScripts.IsLoaded(this.LevelName()));
        }

        public UnityEngine.Object Asset()
        {
            return this.asset;
        }

        private void SetAsset(UnityEngine.Object t)
        {
            this.asset = t;
        }

        public WebItem Download()
        {
            return this.download;
        }

        private void SetDownload(WebItem t)
        {
            this.download = t;
        }

        public string LevelName()
        {
            return this.levelName;
        }

        private void SetLevelName(string t)
        {
            this.levelName = t;
        }

        public bool IsDownloaded()
        {
            return this.downloaded;
        }

        private void SetDownloaded(bool t)
        {
            this.downloaded = t;
        }

        public bool IsFinished()
        {
            return this.finished;
        }

        private void SetFinished(bool t)
        {
            this.finished = t;
        }

        /// <summary>
        /// Collects the attributes of ui elements into static lists, which outlive the handler and
        /// are read through the class after Parse returns; OnStartParsing empties them before each
        /// parse.
        /// </summary>
        private class UiManifestParser : Mono.Xml.SmallXmlParser.IContentHandler
        {
            public static List<string> Paths = new List<string>();
            public static List<int> Priorities = new List<int>();
            public static List<string> Dialogs = new List<string>();

            public void OnChars(string arg0)
            {
            }

            public void OnEndElement(string arg0)
            {
            }

            public void OnEndParsing(Mono.Xml.SmallXmlParser arg0)
            {
            }

            public void OnIgnorableWhitespace(string arg0)
            {
            }

            public void OnProcessingInstruction(string arg0, string arg1)
            {
            }

            /// <summary>
            /// Attribute names and values are matched by position. int.Parse throws on a
            /// non-numeric priority, and that aborts the parse.
            /// </summary>
            public void OnStartElement(string arg0, Mono.Xml.SmallXmlParser.IAttrList arg1)
            {
                if (arg0 == "ui")
                {
                    string[] strArray = arg1.Names;
                    string[] strArray2 = arg1.Values;
                    for (int i = 0; i < strArray.Length; i++)
                    {
                        string str = strArray[i];
                        if (str == "path")
                        {
                            Paths.Add(strArray2[i]);
                        }
                        else if (str == "priority")
                        {
                            Priorities.Add(int.Parse(strArray2[i]));
                        }
                        else if (str == "dialogs")
                        {
                            Dialogs.Add(strArray2[i]);
                        }
                    }
                    // Keeps Dialogs aligned with Paths. For example, after an element with only a
                    // path attribute, Paths has 1 entry and Dialogs has 0, so one empty string is
                    // added. Priorities gets no such padding.
                    if (Dialogs.Count < Paths.Count)
                    {
                        Dialogs.Add(string.Empty);
                    }
                }
            }

            public void OnStartParsing(Mono.Xml.SmallXmlParser arg0)
            {
                Paths.Clear();
                Priorities.Clear();
                Dialogs.Clear();
            }
        }

        /// <summary>
        /// Holds a completed download together with its manifest path until the wait in
        /// LoadInterfaces ends, since the callbacks arrive in any order.
        /// </summary>
        private class PendingBundle
        {
            public WebItem Item;
            public string Path;

            public PendingBundle(WebItem t, string z)
            {
                this.Item = t;
                this.Path = z;
            }
        }
    }
}

/// <summary>
/// A two-way registry between level names and the root GameObjects of their scenes. The forward
/// keys are lowercased, while the reverse map keeps the name as it was passed to Add.
/// </summary>
internal class UIRootObjectMananger
{
    private static System.Collections.Generic.Dictionary<string, UnityEngine.GameObject> _mRootObjects = new System.Collections.Generic.Dictionary<string, UnityEngine.GameObject>();
    private static System.Collections.Generic.Dictionary<UnityEngine.GameObject, string> _mRootObjectsName = new System.Collections.Generic.Dictionary<UnityEngine.GameObject, string>();

    public static void Add(string levelName, UnityEngine.GameObject go)
    {
        string str = levelName;
        levelName = levelName.ToLower();
        _mRootObjects[levelName] = go;
        // If the same object is added under a second name, the reverse map keeps only the latest
        // name.
        _mRootObjectsName[go] = str;
    }

    public static bool ContainsKey(string levelName)
    {
        levelName = levelName.ToLower();
        // Unity's null comparison also treats a destroyed GameObject as null, so a root destroyed
        // without Remove counts as absent here, while GetRoot still returns that reference.
        return (_mRootObjects.ContainsKey(levelName) && (null != _mRootObjects[levelName]));
    }

    public static UnityEngine.GameObject GetRoot(string levelName)
    {
        levelName = levelName.ToLower();
        if (!_mRootObjects.ContainsKey(levelName))
        {
            return null;
        }
        return _mRootObjects[levelName];
    }

    /// <summary>
    /// Returns an empty string for an object that is not registered.
    /// </summary>
    public static string GetLevelName(UnityEngine.GameObject root)
    {
        if (!_mRootObjectsName.ContainsKey(root))
        {
            return string.Empty;
        }
        return _mRootObjectsName[root];
    }

    /// <summary>
    /// Clears both directions; a name that is not registered is ignored.
    /// </summary>
    public static void Remove(string levelName)
    {
        levelName = levelName.ToLower();
        if (_mRootObjects.ContainsKey(levelName))
        {
            _mRootObjectsName.Remove(_mRootObjects[levelName]);
            _mRootObjects.Remove(levelName);
        }
    }
}
