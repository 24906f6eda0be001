using UnityEngine;

namespace App.Avatars
{
    /// <summary>
    /// A picture fetched for a list entry: it starts downloading its bundle when made, takes the
    /// texture from the shared TextureCache once there, and gives it back when deleted. A record
    /// whose download failed or that was deleted is no longer valid and is made anew.
    /// </summary>
    public class RenewRecord
    {
        /// <summary>
        /// Tells whether the picture is still wanted where it was asked for.
        /// </summary>
        public delegate bool ValidityCheck();

        private WebItem _web;
        private Texture2D _texture;
        private string _url;
        private bool _failed;
        private bool _deleted;

        public RenewRecord(string path)
        {
            _web = Game.TryDownloadAssetBundle(path, OnDownloaded);
        }

        public static bool IsValid(RenewRecord record)
        {
            return record.IsAvailable();
        }

        /// <summary>
        /// True while the picture can still come: not deleted and not failed.
        /// </summary>
        public bool IsAvailable()
        {
            return !_deleted && !_failed;
        }

        public bool IsLoaded()
        {
            return _texture != null;
        }

        public void SetUITexture(UITexture texture)
        {
            texture.mainTexture = _texture;
            texture.alpha = 1f;
        }

        public void Delete()
        {
            _deleted = true;
            if (_url != null)
            {
                TextureCache.Release(_url);
                _url = null;
            }
            _texture = null;
            _web.Dispose();
        }

        /// <summary>
        /// Puts the picture on the texture once it is there, if the check still passes then. A
        /// record that fails or is deleted first puts nothing.
        /// </summary>
        public void LoadBy(UITexture texture, ValidityCheck check)
        {
            AsyncLoader.Load(null, texture,
                delegate(object context)
                {
                    return IsLoaded() || !IsAvailable() || !check();
                },
                delegate(object context)
                {
                    if (IsLoaded() && check())
                    {
                        SetUITexture((UITexture)context);
                    }
                    return true;
                });
        }

        private void OnDownloaded(WebItem web)
        {
            if (_deleted)
            {
                return;
            }
            _texture = TextureCache.Acquire(web);
            if (_texture == null)
            {
                _failed = true;
                return;
            }
            _url = web.url;
        }
    }
}
