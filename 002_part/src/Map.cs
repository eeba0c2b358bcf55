using System.Collections.Generic;

/// <summary>
/// A dictionary with a Put that adds or replaces.
/// </summary>
public class Map<K, V> : Dictionary<K, V>
{
	public void Put(K key, V value)
	{
		this[key] = value;
	}
}
