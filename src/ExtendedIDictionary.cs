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
}
