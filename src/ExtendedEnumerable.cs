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

	/// <summary>
	/// Whether any item meets the condition.
	/// </summary>
	public static bool Any<T>(IEnumerable<T> items, Func<T, bool> predicate)
	{
		foreach (T item in items)
		{
			if (predicate(item))
			{
				return true;
			}
		}
		return false;
	}

	public static T FirstOrDefault<T>(IEnumerable<T> items, Func<T, bool> predicate, T defaultValue)
	{
		foreach (T item in items)
		{
			if (predicate(item))
			{
				return item;
			}
		}
		return defaultValue;
	}

	public static List<T> ToList<T>(IEnumerable<T> items)
	{
		return new List<T>(items);
	}

	/// <summary>
	/// The items that meet the condition, in their order.
	/// </summary>
	public static IEnumerable<T> Filter<T>(IEnumerable<T> items, Func<T, bool> predicate)
	{
		foreach (T item in items)
		{
			if (predicate(item))
			{
				yield return item;
			}
		}
	}
}
