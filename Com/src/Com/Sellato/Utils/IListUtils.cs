/*
 * Compares two IList instances element by element in order, keeping no state.
 */
using System;
using System.Collections;

namespace Com.Sellato.Utils
{
	/// <summary>
	/// Utility for IList types.
	/// </summary>
	public class IListUtils
	{
		#region IListUtils() - prevent instantiation

		/// <summary>
		/// prevent instantiation
		/// </summary>
		private	IListUtils(){}
		#endregion

		#region DeepCompare
		/// <summary>
		/// Performs a deeper level of comparison on IList classes,
		/// going through the elements of the list for particular equality.
		/// </summary>
		/// <param name="list1">first list</param>
		/// <param name="list2">second list</param>
		/// <returns>true if both lists hold equal elements in the same order</returns>
		public static bool DeepCompare( IList list1, IList list2 )
		{
			// first checks whether these are even lists...
			if( object.ReferenceEquals( list1, list2 ) )
			{
				// Covers the same list passed twice and both arguments being null.
				return true;
			}

			// Exactly one null argument throws here when Count is read.
			if( list1.Count != list2.Count )
			{
				return false;
			}

			// Elements are compared with object.Equals, so nested lists are compared by their own
			// Equals, not recursively by DeepCompare.
			for( int i = 0; i < list1.Count; i++ )
			{
				// object.Equals lets a null element compare too.
				if( !object.Equals( list1[i], list2[i] ) )
				{
					return false;
				}
			}

			return true;
		}
		#endregion
	}
}
