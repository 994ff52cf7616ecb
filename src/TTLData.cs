/*
 * Wraps a value with a lifespan in seconds, 30 by default.
 */
using System;

public class TTLData<T>
{
	public T data;
	
	public TTLData(T data) : this(data, 30) {}
	
	/// <summary>
	/// Age counts from construction until Reset; the item is expired once age reaches lifespan,
	/// e.g. at 200.0 seconds for lifespan 200.
	/// </summary>
	DateTime lastTime = DateTime.Now;
	public double lifespan = 30;
	
	public TTLData(T data, double lifespan)
	{
		this.data = data;
		this.lifespan = lifespan;
	}
	
	public double duration
	{
		get
		{
			return (DateTime.Now - lastTime).TotalSeconds;
		}
	}
	
	public bool expired
	{
		get
		{
			return duration >= lifespan;
		}
	}
	
	public void Reset()
	{
		lastTime = DateTime.Now;
	}
}
