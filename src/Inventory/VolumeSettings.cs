using UnityEngine;

namespace Inventory
{
    /// <summary>
    /// The player's settings mode, saved with the preferences; 0 is the default mode, in which the dance
    /// data is loaded with the login screen.
    /// </summary>
    public static class VolumeSettings
    {
        public static int GetMode()
        {
            return PlayerPrefs.GetInt("VolumeMode", 0);
        }
    }
}
