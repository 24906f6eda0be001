using Metadata;
using UnityEngine;

namespace App.Avatars
{
	/// <summary>
	/// A piece that follows the character rather than being worn on it: its object is placed at
	/// the position the character sets.
	/// </summary>
	public class Adorment : ItemDisplay
	{
		public Adorment(FlyAdornmentTemplate template) : base(template.id, template.equip_location)
		{
			this.AdorTemplate = template;
		}

		public IvtrItemTemplate AdorTemplate { get; private set; }

		public void SetAIObjectPosition(Vector3 position)
		{
			if (this.Model != null)
			{
				this.Model.transform.position = position;
			}
		}
	}
}
