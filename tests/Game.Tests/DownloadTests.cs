using System;
using System.Collections;
using System.IO;
using App.Transforms;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class DownloadTests : SceneTest
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own data folder.
        /// </summary>
        readonly string _data = Temp("data");

        static string Temp(string name)
        {
            // The GUID level makes every Temp call a new folder, even when two calls pass the same
            // name.
            string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(dir);
            return dir;
        }

        public DownloadTests()
        {
            Application.dataPath = _data;
            // A null update URL leaves no second source, so a file missing from the data folder
            // fails, as the retry test expects.
            DownloadPaths.UpdateUrl = null;
            new GameObject("Game").AddComponent<global::Game>();
        }

        [Fact]
        public void AFileIsFetchedOnceSharedWhileHeldAndReleasedAtZero()
        {
            File.WriteAllText(Path.Combine(_data, "a.txt"), "hello");
            string seen = null;
            // Only the first request has a callback; the second passes null and must still end
            // handled.
            WebItem first = global::Game.TryDownload("a.txt", web => seen = web.text);
            WebItem second = global::Game.TryDownload("a.txt", null);
            Until(() => first.isHandled && second.isHandled);
            Assert.Equal("hello", seen);
            byte[] shared = first.bytes;
            // One shared array means the file was read once for both holders.
            Assert.Same(shared, second.bytes);
            first.Dispose();
            // Disposing one holder keeps the data for the other; once the last is disposed, a new
            // request reads the file again and gets a new array.
            Assert.Same(shared, second.bytes);
            second.Dispose();
            WebItem third = global::Game.TryDownload("a.txt", null);
            Until(() => third.isHandled);
            Assert.NotSame(shared, third.bytes);
        }

        [Fact]
        public void AMissingLocalFileComesFromTheUpdateFolder()
        {
            string update = Temp("update");
            File.WriteAllText(Path.Combine(update, "b.txt"), "remote");
            // b.txt exists only in the update folder, so the text "remote" shows the fallback was
            // used.
            DownloadPaths.UpdateUrl = "file://" + update;
            WebItem item = global::Game.TryDownload("b.txt", null);
            Until(() => item.isHandled);
            Assert.Equal("remote", item.text);
        }

        [Fact]
        public void AFailedDownloadIsRetriedThenGivenUp()
        {
            WebItem item = global::Game.TryDownload("missing.txt", null);
            Until(() => item.isCancelDownload);
            // After five retries the item is cancelled and never marked handled.
            Assert.Equal(5, item.retryNumber);
            Assert.False(item.isHandled);
        }

        [Fact]
        public void ThePatcherFetchesWhatItsMd5TableSaysChanged()
        {
            Engine.Reset();
            string update = Temp("update");
            Directory.CreateDirectory(Path.Combine(update, "interfaces"));
            File.WriteAllText(Path.Combine(update, "interfaces", "new.unity3d"), "new");
            File.WriteAllText(Path.Combine(update, "interfaces", "same.unity3d"), "same");
            // The update table lists new (absent locally), same (locally identical) and gone (hash
            // "0", with no file in the update folder).
            File.WriteAllText(Path.Combine(update, "md5list.txt"),
                "interfaces/new.unity3d," + Md5("new") + "\ninterfaces/same.unity3d," + Md5("same") + "\ninterfaces/gone.unity3d,0\n");
            Directory.CreateDirectory(Path.Combine(_data, "interfaces"));
            File.WriteAllText(Path.Combine(_data, "interfaces", "same.unity3d"), "same");
            // The local table holds same with its matching hash and one entry the update table no
            // longer lists.
            File.WriteAllText(Path.Combine(_data, "md5list.txt"), "interfaces/same.unity3d," + Md5("same") + "\ninterfaces/a-much-longer-name-that-the-update-no-longer-lists.unity3d,0123456789abcdef0123456789abcdef0123456789\n");
            DownloadPaths.UpdateUrl = "file://" + update;
            new GameObject("Game").AddComponent<global::Game>();
            Until(() => File.Exists(Path.Combine(_data, "interfaces", "new.unity3d")));
            Assert.Equal("new", File.ReadAllText(Path.Combine(_data, "interfaces", "new.unity3d")));
            // The table is awaited on its own, since the file can be written before the table is
            // rewritten.
            Until(() => File.ReadAllText(Path.Combine(_data, "md5list.txt")).Contains("new.unity3d"));
            string[] table = File.ReadAllLines(Path.Combine(_data, "md5list.txt"));
            Assert.Equal(3, table.Length);
            Assert.Contains("interfaces/new.unity3d," + Md5("new"), table);
            // gone.unity3d is listed but not served, and it must not be created.
            Assert.False(File.Exists(Path.Combine(_data, "interfaces", "gone.unity3d")));
        }

        [Fact]
        public void APatcherWhoseMd5TableCannotBeFetchedKeepsTheRecordOfTheInstalledFiles()
        {
            Engine.Reset();
            string table = Path.Combine(_data, "md5list.txt");
            File.WriteAllText(table, "interfaces/same.unity3d," + Md5("same") + "\n");
            // Backdating the write time lets the wait below detect a rewrite even when the content
            // is unchanged.
            File.SetLastWriteTimeUtc(table, new DateTime(2000, 1, 1));
            // A new empty update folder has no md5list.txt, so fetching the table fails.
            DownloadPaths.UpdateUrl = "file://" + Temp("update");
            new GameObject("Game").AddComponent<global::Game>();
            Until(() => File.GetLastWriteTimeUtc(table).Year > 2000);
            Assert.Equal(new[] { "interfaces/same.unity3d," + Md5("same") }, File.ReadAllLines(table));
        }

        static string Md5(string text)
        {
            // Lower-case hex without hyphens: the 16 hash bytes give 32 characters, the form these
            // tables use.
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();
        }

        [Fact]
        public void TheCacheEvictsTheLeastRecentlyUsedEntry()
        {
            // With capacity 2, reading a leaves b least recently used, so adding c evicts b.
            lib.LRUCache cache = new lib.LRUCache(2);
            CacheEntry a = new CacheEntry(new WWW("file:///a"), "a", false);
            CacheEntry b = new CacheEntry(new WWW("file:///b"), "b", false);
            cache.SetDefault("a", () => a);
            cache.SetDefault("b", () => b);
            Assert.Same(a, cache.Get("a"));
            cache.SetDefault("c", () => new CacheEntry(new WWW("file:///c"), "c", false));
            Assert.Null(cache.Get("b"));
            // The evicted entry's WWW is cleared.
            Assert.Null(b.GetWWW());
            // For a key already held, SetDefault returns the held entry; the factory would have
            // given null.
            Assert.Same(a, cache.SetDefault("a", () => null));
        }

        [Fact]
        public void TimeoutAndWorldCoroutinesStopAsTheirNamesSay()
        {
            int ticks = 0, worldTicks = 0;
            // Count ticks once per frame. A 1 s timeout at 0.1 s steps allows about ten ticks, and
            // the range 9 to 11 allows one step either way.
            global::Game.StartCoroutineTimeout(Count(() => ticks++), 1f);
            global::Game.StartCoroutineInWorld(Count(() => worldTicks++));
            Engine.Step(0.1f);
            for (int i = 0; i < 20; i++) Engine.Step(0.1f);
            Assert.InRange(ticks, 9, 11);
            Directory.CreateDirectory(Path.Combine(_data, "levels"));
            File.WriteAllText(Path.Combine(_data, "levels", "Empty.txt"), "Root");
            // Loading a level stops the world coroutine, while the Game object survives the load.
            Application.LoadLevel("Empty");
            int before = worldTicks;
            Engine.Step(0.1f);
            Assert.Equal(before, worldTicks);
            Assert.True(GameObject.Find("Game") != null);
        }

        static IEnumerator Count(Action tick)
        {
            // The loop never ends by itself, so only the coroutine's stop rule can end it.
            while (true)
            {
                tick();
                yield return null;
            }
        }
            [Fact]
        public void AZipDownloadYieldsItsEntriesAndTheVerifierChecksTheMd5Table()
        {
            // The archive is disposed before the download starts, because disposing a ZipArchive
            // writes its central directory.
            using (System.IO.Compression.ZipArchive zip = System.IO.Compression.ZipFile.Open(Path.Combine(_data, "pack.zip"), System.IO.Compression.ZipArchiveMode.Create))
            using (StreamWriter entry = new StreamWriter(zip.CreateEntry("notes/a.txt").Open()))
                entry.Write("beat");
            string text = null;
            WebItem item = WebZipFile.DownloadZip("pack.zip", entries =>
            {
                Stream stream = entries["notes/a.txt"];
                // Rewinding makes the read start at the entry's first byte, whatever position the
                // stream is handed over at.
                stream.Position = 0;
                text = new StreamReader(stream).ReadToEnd();
            });
            Until(() => item.isHandled);
            Assert.Equal("beat", text);

            // The table's entry is the hash of the text "zip". ProcessFile compares the hash it is
            // given with that entry, so Md5("zip") matches and Md5("ZIP") does not.
            File.WriteAllText(Path.Combine(_data, "md5list.txt"), "pack.zip," + Md5("zip") + "\n");
            // The value starts null, so the assert also fails if the callback never runs.
            bool? matched = null;
            new Md5Verifier("pack.zip", (ok, name) => matched = ok).ProcessFile(Md5("zip"));
            Assert.True(matched);
            new Md5Verifier("pack.zip", (ok, name) => matched = ok).ProcessFile(Md5("ZIP"));
            Assert.False(matched);
        }
            [Fact]
        public void BackgroundDownloadsWaitUntilTheyAreEnabled()
        {
            File.WriteAllText(Path.Combine(_data, "bg.txt"), "bg");
            File.WriteAllText(Path.Combine(_data, "fg.txt"), "fg");
            global::Game.IsBackgroundDownloadEnabled = false;
            // The Loading phase marks this as a background request, and it stays unhandled through
            // two seconds of steps while background downloads are off.
            WebItem background = global::Game.TryDownload("bg.txt", null, LoadPhase.Loading);
            for (int i = 0; i < 20; i++) Engine.Step(0.1f);
            Assert.False(background.isHandled);
            global::Game.IsBackgroundDownloadEnabled = true;
            WebItem foreground = global::Game.TryDownload("fg.txt", null);
            Until(() => background.isHandled && foreground.isHandled);
            // The flag is static, so it is restored before the next test.
            global::Game.IsBackgroundDownloadEnabled = false;
        }

        [Fact]
        public void TheOtherProvidersFetchAndTheRetryingOneWaitsForALateFile()
        {
            File.WriteAllText(Path.Combine(_data, "c.txt"), "c");
            ConcurrentDownloader concurrent = new ConcurrentDownloader();
            WebItem item = new WebItemWWW("c.txt", null);
            // Each provider is driven directly with Refresh, without going through
            // Game.TryDownload.
            concurrent.Refresh(item, LoadPhase.Idle);
            Until(() => item.isHandled);
            Assert.Equal("c", item.text);

            RetryingDownloader retrying = new RetryingDownloader();
            WebItem late = new WebItemWWW("late.txt", null);
            retrying.Refresh(late, LoadPhase.Idle);
            // Half a second without the file gives exactly one retry. Once the file is written, a
            // later retry succeeds.
            for (int i = 0; i < 5; i++) Engine.Step(0.1f);
            Assert.Equal(1, late.retryNumber);
            File.WriteAllText(Path.Combine(_data, "late.txt"), "late");
            Until(() => late.isHandled);
            Assert.Equal("late", late.text);
        }
    }
}
