using System.Collections;
using UnityEngine;

namespace App
{
    /// <summary>
    /// The background music of the worlds: one audio source kept across levels, playing the clip named
    /// last. The play room turns it off, since the dance brings its own music.
    /// </summary>
    public class BackgroundMusic
    {
        public static readonly BackgroundMusic Instance = new BackgroundMusic();

        private AudioSource source;

        private string current;

        /// <summary>
        /// Switches the music to the clip of that name, downloaded from music/; null stops it. Naming
        /// the clip already chosen changes nothing.
        /// </summary>
        public void SwitchTo(string clipName)
        {
            if (clipName == this.current)
            {
                return;
            }
            this.current = clipName;
            if (this.source == null)
            {
                GameObject go = new GameObject("BackgroundMusic");
                Object.DontDestroyOnLoad(go);
                this.source = go.AddComponent<AudioSource>();
            }
            this.source.enabled = false;
            this.source.clip = null;
            if (clipName != null)
            {
                Game.StartCoroutine(this.Play(clipName));
            }
        }

        private IEnumerator Play(string clipName)
        {
            WebItem web = Game.TryDownloadAssetBundle("music/" + clipName + ".unity3d");
            yield return web.WaitForDownload();
            // Another clip may have been chosen while this one downloaded.
            if (web.noerror && clipName == this.current)
            {
                this.source.clip = web.assetBundle.mainAsset as AudioClip;
                this.source.enabled = true;
            }
        }
    }
}
