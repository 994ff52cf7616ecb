/*
 * Reference-counted store of objects by string key. Lock adds an item or replaces the stored one
 * and counts a reference; Unlock releases a reference and removes the entry at zero.
 */
using System.Collections.Generic;

public class LockBasedCache<T> where T: class
{
	private Dictionary<string, Item<T>> data = new Dictionary<string, Item<T>>();

	public LockBasedCache()
	{
	}

	public T Lock(string key, T item)
	{
		Item<T> existingItem;
		if (data.TryGetValue(key, out existingItem))
		{
			existingItem.locks++;
			existingItem.data = item;
		}
		else
		{
			data.Add(key, new Item<T>(item));
		}

		return item;
	}

	public void DebugToConsole()
	{
		GeekLog.Log<LockBasedCache<T>>("DebugToConsole()");
		foreach (var entry in data)
		{
			GeekLog.Log<LockBasedCache<T>>(entry.Key + "(" + entry.Value.locks + ") - " + entry.Value.data);
		}
	}
	
	public T GetAndLock(string key)
	{
		Item<T> item;
		if (data.TryGetValue(key, out item))
		{
			item.locks++;
			return item.data;
		}
		
		// A miss returns null and creates no entry.
		return null;
	}

	public void Unlock(string key)
	{
		Item<T> item;
		if (data.TryGetValue(key, out item))
		{
			item.locks--;
			// Example: Lock then GetAndLock makes the count 2; the first Unlock leaves 1 and the
			// second removes the key.
			if (item.locks <= 0)
			{
				data.Remove(key);
			}
		}
	}

	private class Item<U>
	{
		public U data;
		public int locks = 1;

		public Item(U data)
		{
			this.data = data;
		}
	}
}
