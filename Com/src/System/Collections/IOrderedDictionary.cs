namespace System.Collections
{
	/// <summary>
	/// An ordered dictionary (not sorted)
	/// </summary>
	public interface IOrderedDictionary
	{
		/// <summary>
		/// index is a position in insertion order, not a sort position.
		/// </summary>
		void Insert (int index, object key, object value);
		void RemoveAt (int index);
	}
}
