/// <summary>
/// String helpers used across the scripts.
/// </summary>
public static class ExtendedString
{
	public static bool IsNullOrEmpty(this string text)
	{
		return string.IsNullOrEmpty(text);
	}
}
