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
        public static RoleCreateConfig m()
        {
            return Config.Item<RoleCreateConfig>();
        }

        /// <summary>
        /// Whether a pattern has been chosen.
        /// </summary>
        public bool h()
        {
            return _pattern >= 0;
        }

        /// <summary>
        /// The chosen pattern's index.
        /// </summary>
        public int b()
        {
            return _pattern;
        }

        public void a(int pattern)
        {
            _pattern = pattern;
        }

        /// <summary>
        /// The chosen pattern's gender.
        /// </summary>
        public Gender c()
        {
            return m().patterns[_pattern].gender;
        }

        /// <summary>
        /// The animations the chosen role shows off with: every animation of its gender, in
        /// template order.
        /// </summary>
        public string[] g()
        {
            Gender gender = c();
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

        public void a(string firstName)
        {
            _firstName = firstName;
        }

        public void b(string lastName)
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
