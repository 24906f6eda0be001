using System;
using System.Collections.Generic;

/// <summary>
/// Sequence helpers used across the scripts.
/// </summary>
public static class ExtendedEnumerable
{
	public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
	{
		foreach (T item in items)
		{
			action(item);
		}
	}
}
