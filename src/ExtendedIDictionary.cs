using System.Collections.Generic;

/// <summary>
/// Dictionary helpers used across the scripts.
/// </summary>
public static class ExtendedIDictionary
{
	/// <summary>
	/// The value under the key, or the type's default when the key is absent.
	/// </summary>
	public static V Get<K, V>(this IDictionary<K, V> dictionary, K key)
	{
		V value;
		dictionary.TryGetValue(key, out value);
		return value;
	}

	/// <summary>
	/// The value under the key, or the given fallback when the key is absent.
	/// </summary>
	public static V Get<K, V>(this IDictionary<K, V> dictionary, K key, V fallback)
	{
		V value;
		if (dictionary.TryGetValue(key, out value))
		{
			return value;
		}
		return fallback;
	}
}
