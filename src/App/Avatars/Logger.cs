/*
 * Wraps the engine's Debug log calls. A message is formatted only when arguments are given, and
 * the Assert overloads log an error on a false condition without throwing or stopping.
 */
using UnityEngine;

namespace App.Avatars
{
    /// <summary>
    /// The game's log: formatted messages to the engine's log, and checks that log a failed condition.
    /// </summary>
    public static class Logger
    {
        public static void Info(string format, params object[] args)
        {
            Debug.Log(Format(format, args));
        }

        public static void Warning(string format, params object[] args)
        {
            Debug.LogWarning(Format(format, args));
        }

        public static void Error(string format, params object[] args)
        {
            Debug.LogError(Format(format, args));
        }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Debug.LogError("Assertion failed");
            }
        }

        public static void Assert(bool condition, string format, params object[] args)
        {
            if (!condition)
            {
                Debug.LogError("Assertion failed: " + Format(format, args));
            }
        }

        private static string Format(string format, object[] args)
        {
            // With no arguments the text is logged as it is, so braces in it are not parsed:
            // Info("{x}") logs "{x}", while Info("{0}", 5) logs "5". A null array also returns the
            // format unchanged.
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }
    }
}
