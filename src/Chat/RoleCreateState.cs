using System.Collections.Generic;
using Metadata;

namespace Inventory
{
    /// <summary>
    /// What the player has chosen so far for the role being created: the pattern and the two parts
    /// of the name.
    /// </summary>
    public class RoleCreateState
    {
        private int _pattern = -1;

        private string _firstName = string.Empty;

        private string _lastName = string.Empty;

        /// <summary>
        /// The role patterns offered.
        /// </summary>
        public static RoleCreateConfig GetConfig()
        {
            return Config.Item<RoleCreateConfig>();
        }

        /// <summary>
        /// Whether a pattern has been chosen.
        /// </summary>
        public bool HasPattern()
        {
            return _pattern >= 0;
        }

        /// <summary>
        /// The chosen pattern's index.
        /// </summary>
        public int GetPattern()
        {
            return _pattern;
        }

        public void SetPattern(int pattern)
        {
            _pattern = pattern;
        }

        /// <summary>
        /// The chosen pattern's gender.
        /// </summary>
        public Gender GetGender()
        {
            return GetConfig().patterns[_pattern].gender;
        }

        /// <summary>
        /// The animations the chosen role shows off with: every animation of its gender, in
        /// template order.
        /// </summary>
        public string[] GetAnimations()
        {
            Gender gender = GetGender();
            List<string> names = new List<string>();
            foreach (AnimationTemplate animation in Template.Items<AnimationTemplate>())
            {
                if (animation.gender == gender || animation.gender == Gender.Both)
                {
                    names.Add(animation.name);
                }
            }
            return names.ToArray();
        }

        public void SetFirstName(string firstName)
        {
            _firstName = firstName;
        }

        public void SetLastName(string lastName)
        {
            _lastName = lastName;
        }

        /// <summary>
        /// The role's name: the first name, then the last name after a space.
        /// </summary>
        public string GetName()
        {
            return (_firstName + " " + _lastName).Trim();
        }
    }
}
