using UnityEngine;

namespace Chat
{
    /// <summary>
    /// The character model of the dance view, which the level holds under the name
    /// "CharacterView".
    /// </summary>
    public static class CharacterView
    {
        private static GameObject view;

        /// <summary>
        /// The view's model, looked up in the scene once and again after its level is unloaded;
        /// null while no active object has that name.
        /// </summary>
        public static GameObject GetModel()
        {
            if (view == null)
            {
                view = GameObject.Find("CharacterView");
            }
            return view;
        }
    }
}
