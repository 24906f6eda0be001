namespace App.Avatars
{
	/// <summary>
	/// Holds RoomStep, the step of the room by which the local player is hidden, shown or placed
	/// (AvatarPreview hides it while a preview shows, and places it back once the step is a).
	/// </summary>
	public class PlayerVisibility
	{
		public enum RoomStep
		{
			a,
			c = 2
		}
	}
}
