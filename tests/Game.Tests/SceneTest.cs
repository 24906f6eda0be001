using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Each test starts from an empty scene of the engine stand-in.</summary>
    public abstract class SceneTest : IDisposable
    {
        protected SceneTest()
        {
            Engine.Reset();
            // The downloads a test left running went with its scene: the next one starts with none queued.
            typeof(global::Game).GetField("_downloader", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, new App.Transforms.PriorityDownloader());
        }

        public virtual void Dispose()
        {
            Engine.Reset();
        }

        /// <summary>A world of the type a test sets, for the parts that ask the world they run in.</summary>
        protected class TestWorld : App.Avatars.GameWorld
        {
            public Metadata.WorldType Type = Metadata.WorldType.LoginWorld;
            public override Metadata.WorldType GetWorldType() { return Type; }
        }

        /// <summary>Starts the game with the repo's assets, waits until its downloads and interface bundles are in,
        /// then enters a test world of that type.</summary>
        protected static TestWorld StartLoadedGame(Metadata.WorldType type)
        {
            Application.dataPath = Assets.Folder;
            App.Transforms.DownloadPaths.UpdateUrl = null;
            UIControllerManager.ClearUIController();
            global::Game.CurProgress = 0f;
            new GameObject("Game").AddComponent<global::Game>();
            Until(() => global::Game.CurProgress == 1f && App.UIComponentLoader.GetInstance().Init().MoveNext() == false);
            return new TestWorld { Type = type };
        }

        protected static void Frames(int count, float deltaTime = 0.1f)
        {
            for (int i = 0; i < count; i++) Engine.Step(deltaTime);
        }

        /// <summary>Runs frames of a tenth of a second until the condition holds, at most the given count; each frame
        /// also lets a millisecond pass, for the answers of a server on a busy machine.</summary>
        protected static void Until(Func<bool> done, int frames = 300)
        {
            for (int i = 0; i < frames && !done(); i++)
            {
                System.Threading.Thread.Sleep(1);
                Engine.Step(0.1f);
            }
            Assert.True(done());
        }

        /// <summary>An object of a loaded screen by its path: the root's name, then the path below it.</summary>
        protected static GameObject Find(string path)
        {
            GameObject root = UIRootObjectMananger.GetRoot(path.Substring(0, path.IndexOf('/')));
            Transform found = root == null ? null : root.transform.Find(path.Substring(path.IndexOf('/') + 1));
            return found == null ? null : found.gameObject;
        }

        protected static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        protected static Camera MainCamera(Vector3 position)
        {
            GameObject go = new GameObject("Main Camera");
            go.tag = "MainCamera";
            go.transform.position = position;
            return go.AddComponent<Camera>();
        }
    }

    /// <summary>The repo's assets/ folder: the game's shipped data.</summary>
    public static class Assets
    {
        public static readonly string Folder = Find();

        static string Find()
        {
            for (System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                if (System.IO.Directory.Exists(System.IO.Path.Combine(dir.FullName, "assets"))) return System.IO.Path.Combine(dir.FullName, "assets");
            throw new InvalidOperationException("no assets folder above " + AppContext.BaseDirectory);
        }

        /// <summary>Writes a metadata file (configs or templates) of a data folder: the gzip of the records.</summary>
        public static void WriteMetadata(string data, string folder, Action<System.IO.BinaryWriter> records)
        {
            string path = System.IO.Path.Combine(data, "metadata", folder, "all.txt");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            using (System.IO.FileStream file = System.IO.File.Create(path))
            using (System.IO.Compression.GZipStream gzip = new System.IO.Compression.GZipStream(file, System.IO.Compression.CompressionMode.Compress))
            using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(gzip))
                records(writer);
        }
    }
}
