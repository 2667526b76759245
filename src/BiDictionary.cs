/*
 * Keeps a one-to-one map as two dictionaries, one per direction, which Add, RemoveKeys and Clear
 * change together so each pair can be found from either side.
 */
using System.Collections.Generic;


public class BiDictionary<TFirst, TSecond> 
{	
	private Dictionary<TFirst, TSecond> firstToSecond = new Dictionary<TFirst, TSecond>();
	private Dictionary<TSecond, TFirst> secondToFirst = new Dictionary<TSecond, TFirst>();

	
	/// <summary>
	/// Both values become keys, so a first or second value already present makes Dictionary.Add
	/// throw ArgumentException.
	/// </summary>
	public void Add(TFirst first, TSecond second)
	{
		firstToSecond.Add(first, second);
		secondToFirst.Add(second, first);
	}
	
	/*
	 * Retrieves the second element that corresponds to the first value
	 */
	public bool TryGetByFirst(TFirst first, out TSecond second)
	{
		return firstToSecond.TryGetValue(first, out second);
	}
	
	/*
	 * Retrieves the first element that corresponds to the second value
	 */
	public bool TryGetBySecond(TSecond second, out TFirst first)
	{
		return secondToFirst.TryGetValue(second, out first);
	}
	
	public bool FirstContainsKey(TFirst first)
	{
		return firstToSecond.ContainsKey(first);
	}
	
	public bool FirstContainsValue(TSecond second)
	{
		return firstToSecond.ContainsValue(second);
	}
	
	/// <summary>
	/// Copies the pairs in the first map's enumeration order and takes the one at Count-1; on an
	/// empty map the index is -1 and the list indexer throws.
	/// </summary>
	public KeyValuePair<TFirst, TSecond> Pair()
	{
		return (new List<KeyValuePair<TFirst, TSecond>>(firstToSecond))[firstToSecond.Count-1];
	}
	
	public List<KeyValuePair<TFirst, TSecond>> AllPairs()
	{
		return new List<KeyValuePair<TFirst, TSecond>>(firstToSecond);
	}
	
	public void RemoveKeys(TFirst first)
	{
		TSecond second = default(TSecond);
		// A missing key leaves both maps as they are.
		if (!TryGetByFirst(first, out second))
			return;
		
		firstToSecond.Remove(first);
		secondToFirst.Remove(second);
	}
	
	public int Count
	{
		get{ return firstToSecond.Count; }
	}
	
	public void Clear()
	{
		firstToSecond.Clear();
		secondToFirst.Clear();
	}
	
}
