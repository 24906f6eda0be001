/*
 * Reference-counts textures from web downloads by URL like TextureCache, but each entry also owns
 * its download and asset bundle, which Unload releases. entries holds every live entry, and cached
 * holds those whose count reached zero. The out flag tells the caller whether a new entry was made
 * rather than an existing one reused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App.Avatars
{
    internal static class WebTextureCache
    {
        // 记录最大的cache数量
        private const int MaxCount = 80;

        // 引用计数归零、可以回收的
        private static Dictionary<String, WebCacheEntry> cached = new Dictionary<String, WebCacheEntry>();

        // 正在使用或者销毁的
        private static Dictionary<String, WebCacheEntry> entries = new Dictionary<String, WebCacheEntry>();

        // 加入资源
        public static Texture2D AcquireTexture(WebItem www, out bool ret)
        {
            ret = false;
            if(www == null || www.error != null)
            {
                return null;
            }

            // 引用计数存在
            WebCacheEntry item = null;
            WebTextureCache.entries.TryGetValue(www.url, out item);
            if(item != null)
            {
                // A hit raises the count and takes the entry out of the idle set; ret stays false.
                ++item.RefCount;
                if(item.RefCount < 1)
                {
                    UnityEngine.Debug.Log("WWW: " + www.url + " Alloc and Free does not match");
                    return null;
                }
                if(cached.ContainsKey(www.url))
                {
                    cached.Remove(www.url);
                }
                return item.Texture;
            }

            // Mark为需要分配引用计数
            ret = true;
            // New entries start with a count of one from WebCacheEntry. At 80 entries the idle
            // entry released longest ago is evicted first, and with none idle the map grows past
            // 80.
            if(WebTextureCache.entries.Count < WebTextureCache.MaxCount)
            {
                item = WebCacheEntry.FromWebItem(www);
                WebTextureCache.entries.Add(www.url, item);
                return item.Texture;
            }

            // 检查最老的图片,开始删除
            float temp = float.MaxValue;
            foreach (WebCacheEntry inst in cached.Values) {
                if (inst.LastReleaseTime < temp)
                {
                    temp = inst.LastReleaseTime;
                    item = inst;
                }
            }
            if(item != null)
            {
                // Eviction uses the stored download's url, which was the key when the entry was
                // added.
                cached.Remove(item.Item.url);
                WebTextureCache.entries.Remove(item.Item.url);
                item.Unload();
                item = WebCacheEntry.FromWebItem(www);
                WebTextureCache.entries.Add(www.url, item);
                return item.Texture;
            }

            item = WebCacheEntry.FromWebItem(www);
            WebTextureCache.entries.Add(www.url, item);
            return item.Texture;
        }

        // 卸载了一个资源
        public static void ReleaseTexture(WebItem www)
        {
            if(www == null || www.error != null)
            {
                return;
            }

            // 删除一个引用计数
            WebCacheEntry item = null;
            WebTextureCache.entries.TryGetValue(www.url, out item);
            if(item == null)
            {
                return;
            }
            --item.RefCount;
            // Unlike TextureCache.Release, the count is clamped after the idle check, so an extra
            // release leaves it at zero instead of below it.
            if(item.RefCount <= 0 && !cached.ContainsKey(www.url))
            {
                item.LastReleaseTime = Time.time;
                cached.Add(www.url, item);
            }
            if(item.RefCount < 0)
            {
                item.RefCount = 0;
            }
        }

        private class WebCacheEntry
        {
            //! 贴图
            public Texture2D Texture = null;
            public WebItem Item = null;
            public float LastReleaseTime = 0;
            /// <summary>
            /// Starts at one, so a freshly created entry already counts its first holder.
            /// </summary>
            public int RefCount = 1;
            public static WebCacheEntry FromWebItem(WebItem www)
            {
                WebCacheEntry item = new WebCacheEntry();
                item.Texture = www.assetBundle.mainAsset as Texture2D;
                item.Item = www;
                return item;
            }
            public void Unload()
            {
                // Unity carries out Destroy at the end of the frame; the bundle is unloaded with
                // false, which keeps assets already loaded from it, and the download is then
                // disposed.
                UnityEngine.Object.Destroy(this.Texture);
                if(this.Item != null)
                {
                    if(this.Item.assetBundle != null)
                    {
                        this.Item.assetBundle.Unload(false);
                    }
                    this.Item.Dispose();
                }
                this.RefCount = 0;
                this.Texture = null;
                this.Item = null;
            }
        }
    }
}
