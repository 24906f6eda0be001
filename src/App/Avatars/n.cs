using System.Collections;
using App.Transforms;
using UnityEngine;

namespace Chat
{
    /// <summary>
    /// The hall's own effects, fetched once before its controllers load: the marker shown where the
    /// player clicks to walk.
    /// </summary>
    public static class n
    {
        /// <summary>
        /// Downloads the click marker and builds it, hidden and kept across levels; the flag
        /// DownloadPaths.hrp tells that this is done.
        /// </summary>
        public static IEnumerator a()
        {
            WebItem web = Game.TryDownloadAssetBundle("effects/clickmarker.unity3d");
            yield return Game.WaitForDownload();
            if (web.noerror)
            {
                CharacterView.marker = Object.Instantiate(web.assetBundle.mainAsset) as GameObject;
                CharacterView.marker.SetActive(false);
                Object.DontDestroyOnLoad(CharacterView.marker);
                web.assetBundle.Unload(false);
            }
            DownloadPaths.hrp = true;
        }

        public static class CharacterView
        {
            internal static GameObject marker;

            /// <summary>
            /// The click marker, null until it has loaded.
            /// </summary>
            public static GameObject h()
            {
                return marker;
            }
        }
    }
}
