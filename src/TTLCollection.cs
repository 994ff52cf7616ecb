/*
 * String-keyed store of TTLData items that can drop expired items when they are read.
 */
using System.Collections.Generic;

public class TTLCollection<T> where T: class
{
	Dictionary<string, TTLData<T>> data = new Dictionary<string, TTLData<T>>();
	bool autoExpire;

	public TTLCollection()
	{
	}

	public TTLCollection(bool autoExpire)
	{
		this.autoExpire = autoExpire;
	}

	public TTLData<T> Get(string key)
	{
		return Get(key, null);
	}

	/// <summary>
	/// A missing key uses defaultValue. A live item, including that default, is written back under
	/// the key without resetting its clock. With autoExpire an expired item is removed and null
	/// returned; without it, expired items are still returned.
	/// </summary>
	public TTLData<T> Get(string key, TTLData<T> defaultValue)
	{
		TTLData<T> item = defaultValue;
		if (data.ContainsKey(key))
		{
			item = data[key];
		}

		if (item != null)
		{
			if (autoExpire && item.expired)
			{
				Remove(key);
				item = null;
			}
			else
			{
				Set(key, item);
			}
		}

		return item;
	}
	
	public void Remove(string key)
	{
		data.Remove(key);
	}

	public void RemoveAll()
	{
		data.Clear();
	}

	public TTLData<T> Set(string key, TTLData<T> item)
	{
		if (data.ContainsKey(key))
		{
			data[key] = item;
		}
		else
		{
			data.Add(key, item);
		}

		return item;
	}
}
