/// <summary>
/// String helpers used across the scripts.
/// </summary>
public static class ExtendedString
{
	public static bool IsNullOrEmpty(this string text)
	{
		return string.IsNullOrEmpty(text);
	}

	/// <summary>
	/// True for a non-empty text of decimal digits only.
	/// </summary>
	public static bool IsNumber(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return false;
		}
		foreach (char c in text)
		{
			if (c < '0' || c > '9')
			{
				return false;
			}
		}
		return true;
	}
}
