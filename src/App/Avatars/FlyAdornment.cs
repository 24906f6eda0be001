using Metadata;

namespace App.Avatars
{
	/// <summary>
	/// An adornment that makes the character fly (Character.TransitionMode.Fly).
	/// </summary>
	public class FlyAdornment : Adorment
	{
		public FlyAdornment(FlyAdornmentTemplate template) : base(template)
		{
		}
	}
}
