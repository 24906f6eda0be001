using UnityEngine;

namespace App.Avatars
{
	/// <summary>
	/// A piece of clothing or body part worn on the character's skeleton.
	/// </summary>
	public class CharacterElement : ItemDisplay
	{
		public CharacterElement(int id, int pos) : base(id, pos)
		{
		}

		/// <summary>
		/// The renderer of the built object, or null before it is built.
		/// </summary>
		public Renderer CurrentRenderer
		{
			get
			{
				return this.Model == null ? null : this.Model.GetComponentInChildren<Renderer>();
			}
		}
	}
}
