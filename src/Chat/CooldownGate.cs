/*
 * Rate-limits actions with one shared timestamp: a pass in either method records Time.time, so a
 * short check needs one second and a long check two seconds since the last pass of either kind.
 */
using UnityEngine;

namespace Chat
{
    static class CooldownGate
    {
        /// <summary>
        /// Holds the time of the last pass. It starts at 0 and ResetCooldown returns it to 0, so
        /// the next check passes once game time reaches the threshold.
        /// </summary>
        static float prev;
        static float Time1Sec = 1f;
        static float Time2Sec = 2f;

        public static bool TryPassShortCooldown()
        {
            float now = Time.time;
            // For example, after a pass at 5.0 a short check at 5.8 fails and one at 6.0 passes,
            // while a long check waits until 7.0.
            if (now - prev >= Time1Sec)
            {
                prev = now;
                return true;
            }
            return false;
        }
        public static bool TryPassLongCooldown()
        {
            float now = Time.time;
            if (now - prev >= Time2Sec)
            {
                prev = now;
                return true;
            }
            return false;
        }

        public static void ResetCooldown()
        {
            prev = 0;
        }
    }
}
