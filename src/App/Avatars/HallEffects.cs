using System.Collections;
using App.Transforms;
using UnityEngine;

namespace Chat
{
    /// <summary>
    /// The hall's own effects, fetched once before its controllers load: the marker shown where the
    /// player clicks to walk.
    /// </summary>
    public static class HallEffects
    {
        /// <summary>
        /// Downloads the click marker and builds it, hidden and kept across levels; the flag
        /// DownloadPaths.hallEffectsLoaded tells that this is done.
        /// </summary>
        public static IEnumerator LoadEffects()
        {
            WebItem web = Game.TryDownloadAssetBundle("effects/clickmarker.unity3d");
            yield return Game.WaitForDownload();
            if (web.noerror)
            {
                ClickMarker.marker = Object.Instantiate(web.assetBundle.mainAsset) as GameObject;
                ClickMarker.marker.SetActive(false);
                Object.DontDestroyOnLoad(ClickMarker.marker);
                web.assetBundle.Unload(false);
            }
            DownloadPaths.hallEffectsLoaded = true;
        }

        public static class ClickMarker
        {
            internal static GameObject marker;

            /// <summary>
            /// The click marker, null until it has loaded.
            /// </summary>
            public static GameObject Get()
            {
                return marker;
            }
        }
    }
}
