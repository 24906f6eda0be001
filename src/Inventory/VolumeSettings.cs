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

        /// <summary>
        /// The volume of the game's sounds, 0 to 1.
        /// </summary>
        public static float GetVolume()
        {
            return PlayerPrefs.GetFloat("SoundVolume", 1f);
        }

        public static void SetVolume(float volume)
        {
            PlayerPrefs.SetFloat("SoundVolume", Mathf.Clamp01(volume));
        }

        /// <summary>
        /// Set when the player chose to dance without the scene's objects.
        /// </summary>
        public static bool HideScene
        {
            get { return PlayerPrefs.GetInt("HideScene", 0) != 0; }
            set { PlayerPrefs.SetInt("HideScene", value ? 1 : 0); }
        }
    }
}
