/*
 * Presents an IDictionary as read-only. Add, Clear, Remove and the indexer setter silently do
 * nothing, while reads, counts, copying and enumeration forward to the wrapped dictionary. Changes
 * made through the original reference therefore still show through this wrapper.
 */
namespace Com.Sellato.Utils
{
	using System;
	using System.Collections;

	public class ProtectedDictionary : IDictionary
	{
		public ProtectedDictionary(IDictionary d)
		{
			// Keeps a reference to the given dictionary rather than a copy.
			myDictionary = d;
		}

		///////////////////////////////////////////////////////
		// Unsupported / non-functional methods
		///////////////////////////////////////////////////////
		public void Add(object key, object value) { }
		/// <summary>
		/// Writes throw no exception, so a caller can tell a write was dropped only by reading the
		/// value back.
		/// </summary>
		public void Clear() { }
		public void Remove(object key) { }

		public object this[ object key ]
		{
			get { return myDictionary[ key ]; }
			set { return; }
		}

		//////////////////////////////////////////////////////
		// Forwarding methods
		//////////////////////////////////////////////////////
		public int Count
		{
			get { return myDictionary.Count; }
		}
		public bool IsSynchronized
		{
			get { return myDictionary.IsSynchronized; }
		}
		public object SyncRoot
		{
			get { return myDictionary.SyncRoot; }
		}
		public void CopyTo(Array array, int i)
		{
			myDictionary.CopyTo(array, i);
		}
		public bool IsFixedSize
		{
			get { return myDictionary.IsFixedSize; }
		}
		public bool IsReadOnly
		{
			// Reports true no matter what the wrapped dictionary reports.
			get { return true; }
		}
		public bool Contains(object key)
		{
			return myDictionary.Contains(key);
		}
        public IDictionaryEnumerator GetEnumerator() 
        {
			return myDictionary.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable)(this.myDictionary)).GetEnumerator();
		}
		public ICollection Keys
		{
			// The Keys and Values collections are the wrapped dictionary's own.
			get { return myDictionary.Keys; }
		}
		public ICollection Values
		{
			get { return myDictionary.Values; }
		}
		private IDictionary myDictionary;
	}
}
