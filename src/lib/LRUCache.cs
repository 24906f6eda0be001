using System;
using System.Collections.Generic;
using App.Transforms;

namespace lib
{
	/// <summary>
	/// The download cache: one entry per file name, shared by every WebItem of that file. Past its
	/// capacity the least recently used entry leaves the cache, and is disposed when nothing holds it.
	/// </summary>
	public class LRUCache
	{
		private readonly int _capacity;
		private readonly LinkedList<KeyValuePair<string, CacheEntry>> _order = new LinkedList<KeyValuePair<string, CacheEntry>>();
		private readonly Dictionary<string, LinkedListNode<KeyValuePair<string, CacheEntry>>> _map = new Dictionary<string, LinkedListNode<KeyValuePair<string, CacheEntry>>>();

		public LRUCache (int capacity)
		{
			_capacity = capacity;
		}

		public CacheEntry Get (string key)
		{
			LinkedListNode<KeyValuePair<string, CacheEntry>> node;
			if (key == null || !_map.TryGetValue(key, out node))
			{
				return null;
			}
			_order.Remove(node);
			_order.AddFirst(node);
			return node.Value.Value;
		}

		public CacheEntry SetDefault (string key, Func<CacheEntry> create)
		{
			CacheEntry entry = Get(key);
			if (entry != null)
			{
				return entry;
			}
			entry = create();
			_map[key] = _order.AddFirst(new KeyValuePair<string, CacheEntry>(key, entry));
			while (_map.Count > _capacity)
			{
				LinkedListNode<KeyValuePair<string, CacheEntry>> last = _order.Last;
				_order.RemoveLast();
				_map.Remove(last.Value.Key);
				if (last.Value.Value.IsActive())
				{
					last.Value.Value.Dispose();
				}
			}
			return entry;
		}

		public void Remove (string key)
		{
			LinkedListNode<KeyValuePair<string, CacheEntry>> node;
			if (key != null && _map.TryGetValue(key, out node))
			{
				_order.Remove(node);
				_map.Remove(key);
			}
		}
	}
}
