namespace Com.Sellato.Utils
{
	using System.Collections;

	public class ProtectedArrayList : ArrayList
	{
		public ProtectedArrayList() : base()
		{
		}
		/// <summary>
		/// The base constructor copies c through AddRange, which this class overrides to do
		/// nothing, so this loop's base.Add calls put each element in once.
		/// </summary>
		public ProtectedArrayList(System.Collections.ICollection c) : base(c)
		{
			foreach (object o in c)
				base.Add(o);
		}
		public ProtectedArrayList(int i) : base(i)
		{
		}

		/// <summary>Always returns 0 and doesn't do anything</summary>
		public override int Add(object value)
		{
			return 0;
		}
		/// <summary>Doesn't do anything</summary>
		public override void AddRange(ICollection c)
		{
		}
		/// <summary>Doesn't do anything</summary>
		public override void Clear()
		{
		}
		/// <summary>Doesn't do anything</summary>
		public override void Insert(int index, object value)
		{
		}
		/// <summary>Doesn't do anything</summary>
		public override void InsertRange(int index, ICollection c)
		{
		}
		/// <summary>Doesn't do anything</summary>
		public override void Remove(object obj)
		{
		}
		/// <summary>Doesn't do anything</summary>
		public override void RemoveAt(int index)
		{
		}
		/// <summary>Doesn't do anything</summary>
		public override void RemoveRange(int index, int count)
		{
		}
		/// <summary>Doesn't do anything</summary>
		public override void Reverse()
		{
		}
		/// <summary>Doesn't do anything</summary>
		public override void Reverse(int index, int count)
		{
		}
		/// <summary>Doesn't do anything</summary>
		public override void SetRange(int index, ICollection c)
		{
		}
		/// <summary>Doesn't do anything</summary>
		public override void Sort()
		{
		}
		/// <summary>Doesn't do anything</summary>
		public override void Sort(int index, int count, IComparer comparer)
		{
		}
		/// <summary>Doesn't do anything</summary>
		public override void Sort(IComparer comparer)
		{
		}
		
	}
}
