namespace App.Avatars
{
	/// <summary>
	/// What a non-dance action is: a none (or an invalid template); b, c and d a single player's instant,
	/// persisting and moving actions; e, f and g the same three kinds of interactive action.
	/// </summary>
	public enum ActionStateKind
	{
		a,
		b,
		c,
		d,
		e,
		f,
		g
	}
}
