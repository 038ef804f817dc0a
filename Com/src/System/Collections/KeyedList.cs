namespace System.Collections
{
	/// <summary>
	/// A dictionary that keeps its keys in insertion order (not sorted). The indexer gives null
	/// for a missing key.
	/// </summary>
	public class KeyedList : System.Collections.Specialized.OrderedDictionary
	{
	}
}
