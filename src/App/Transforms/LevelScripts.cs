using System.Collections;
using System.Collections.Generic;

namespace App.Transforms
{
    /// <summary>
    /// The scripts step of an interface level: Load() runs it while the level downloads, WaitForStart() lets the
    /// assembled level's scripts start, GetProgress() and IsLoaded() report it.
    /// </summary>
    public static class LevelScripts
    {
        private static HashSet<string> _loaded = new HashSet<string>();

        public static IEnumerator Load(string levelName, Metadata.Language language)
        {
            yield return null;
            _loaded.Add(levelName.ToLower());
        }

        public static IEnumerator WaitForStart(string levelName)
        {
            yield return null;
        }

        public static float GetProgress(string levelName)
        {
            return IsLoaded(levelName) ? 1f : 0f;
        }

        public static bool IsLoaded(string levelName)
        {
            return _loaded.Contains(levelName.ToLower());
        }
    }
}
