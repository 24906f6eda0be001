// Stand-in for the platform sign-in's login types: only None, the game's own login, is offered here.
public enum ELogin
{
	None
}
