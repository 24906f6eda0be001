using Metadata;

namespace App.Avatars
{
	/// <summary>
	/// An adornment on the vehicle slot that the character rides (Character.TransitionMode.Ride).
	/// </summary>
	public class RideAdorment : Adorment
	{
		public RideAdorment(FlyAdornmentTemplate template) : base(template)
		{
		}
	}
}
