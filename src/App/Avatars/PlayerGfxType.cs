namespace App.Avatars
{
	/// <summary>
	/// The effects a player shows for its state.
	/// </summary>
	public enum PlayerGfxType
	{
		PlayerSelected,
		HandParticle,
		HandTrack,
		AllCombo
	}
}
