namespace App.Avatars
{
	/// <summary>
	/// A single player's action of any kind (instant, persisting or moving): SingleActionState plays
	/// it, and the kind ActionState's factory gives it decides its phases.
	/// </summary>
	internal class SimpleActionState : SingleActionState
	{
		public SimpleActionState(Player owner, Metadata.NonDanceActionSingleTemplate template, Player target) : base(owner, template, target)
		{
		}
	}
}
