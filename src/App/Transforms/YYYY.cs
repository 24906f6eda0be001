using System.Collections;
using System.Collections.Generic;

namespace App.Transforms
{
    /// <summary>
    /// The scripts step of an interface level: a() runs it while the level downloads, b() lets the
    /// assembled level's scripts start, f() and g() report it.
    /// </summary>
    public static class YYYY
    {
        private static HashSet<string> _loaded = new HashSet<string>();

        public static IEnumerator a(string levelName, Metadata.Language language)
        {
            yield return null;
            _loaded.Add(levelName.ToLower());
        }

        public static IEnumerator b(string levelName)
        {
            yield return null;
        }

        public static float f(string levelName)
        {
            return g(levelName) ? 1f : 0f;
        }

        public static bool g(string levelName)
        {
            return _loaded.Contains(levelName.ToLower());
        }
    }
}
