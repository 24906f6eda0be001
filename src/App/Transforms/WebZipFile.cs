/*
 * Downloads zip archives, either as raw bytes or as the TextAsset main asset of an asset bundle,
 * and unpacks every entry into memory for a callback. Both download helpers pass the bytes to
 * ExtractZip, and any exception raised while unpacking is logged with the URL instead of being
 * thrown. The file also holds an MD5 check against the resource updater's server values and a
 * record pairing a path with a size.
 */
namespace App.Transforms
{
    using ICSharpCode.SharpZipLib.Core;
    using ICSharpCode.SharpZipLib.Zip;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using UnityEngine;

    public class WebZipFile
    {
        public static WebItem DownloadZip(string fname, Action<Dictionary<string, Stream>> handler)
        {
            // The WebItem is returned at once; the handler runs later, from the download callback.
            return Game.TryDownload(fname, delegate (WebItem web) {
                App.Avatars.Logger.Info("WebZipFile:TryDownload() done---> fname={0}", new object[] { fname });
                try
                {
                    ExtractZip(web.bytes, handler);
                }
                catch (Exception exception)
                {
                    App.Avatars.Logger.Error("url= {0}, error = {1}", new object[] { web.url, exception });
                }
            });
        }

        public static WebItem DownloadZipBundle(string fname, Action<Dictionary<string, Stream>> handler)
        {
            return Game.TryDownloadAssetBundle(fname, delegate (WebItem web) {
                App.Avatars.Logger.Info("WebZipFile:TryDownloadAssetBundle() done---> fname={0}", new object[] { fname });
                try
                {
                    // The archive is expected as a TextAsset main asset. Anything else is logged
                    // and skipped, and in that case the bundle is neither unloaded nor disposed.
                    object mainAsset = web.assetBundle.mainAsset;
                    TextAsset asset = mainAsset as TextAsset;
                    if (null == asset)
                    {
                        App.Avatars.Logger.Error("Invalid assetBundle, web={0}", new object[] { web });
                    }
                    else
                    {
                        ExtractZip(asset.bytes, handler);
                        web.assetBundle.Unload(false);
                        web.Dispose();
                    }
                }
                catch (Exception exception)
                {
                    App.Avatars.Logger.Error("url= {0}, error = {1}", new object[] { web.url, exception });
                }
            });
        }

        private static void ExtractZip(byte[] data, Action<Dictionary<string, Stream>> handler)
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                // This sets the library-wide static default so that entry names decode as UTF-8,
                // which affects every later zip read in the process.
                ZipConstants.DefaultCodePage = Encoding.UTF8.CodePage;
                ZipFile file = new ZipFile(stream);
                // The capacity comes from the entry count, narrowed from long to int, and the
                // 4096-byte buffer is reused for every copy.
                Dictionary<string, Stream> dictionary = new Dictionary<string, Stream>((int) file.Count);
                byte[] buffer = new byte[0x1000];
                foreach (ZipEntry entry in file)
                {
                    Stream inputStream = file.GetInputStream(entry.ZipFileIndex);
                    MemoryStream destination = new MemoryStream();
                    // Each copy leaves its MemoryStream positioned at the end, so the handler must
                    // seek to 0 before reading.
                    StreamUtils.Copy(inputStream, destination, buffer);
                    // Add throws if two entries have the same name.
                    dictionary.Add(entry.Name, destination);
                }
                if (handler != null)
                {
                    handler(dictionary);
                }
                // The dictionary is emptied once the handler returns, so the handler must keep its
                // own references to any streams it still needs.
                dictionary.Clear();
            }
        }
    }

    public class Md5Verifier : DownloadTask
    {
        public Md5Verifier(string name, ResourceUpdater.CompletionCallback callback) : base(name, callback)
        {
        }

        public override void ProcessFile(string md5)
        {
            bool matched = this.VerifyFile(md5, fileName);
            onDone(matched, fileName);
        }

        /// <summary>
        /// Uses case-sensitive ordinal string comparison, so hex digests that differ only in letter
        /// case count as a mismatch.
        /// </summary>
        public override bool VerifyFile(string md5, string name)
        {
            string str = ResourceUpdater.GetInstance().GetServerMd5(name);
            if (md5 != str)
            {
                Debug.Log("############" + name + " md5 is not match!!!!!!!!!!!1old md5 is :" + md5 + "new md5 is :" + str);
                return false;
            }
            return true;
        }
    }

    public class FileEntry
    {
        public string Path;
        public int Size;
    }
}
