using System;
using System.Collections;
using System.Windows.Forms;

namespace Com.Sellato.Utils
{
	/// <summary>
	/// Comparer intended for use with ListView's that utilize a delegate to
	/// sort the listview items.  This comparer allows complex sorting based on Text
	/// of the ListViewItem's subitems and the definable orderings on an arbitrary number of
	/// columns.
	/// </summary>
	public class ListViewItemComparer : IComparer
	{
		//////////////////////////////////////////////////
		// PROPERTIES
		//////////////////////////////////////////////////
		public int CurrentColumn
		{
			get { return currentCol; }
			set
			{
				// Setting the same column again flips the direction, so repeated header clicks
				// toggle ascending and descending.
				if (currentCol == value)
					asc = !asc;
				currentCol = value;
			}
		}
		public int[][] ColumnSortOrder
		{
			get { return colSortOrder; }
			set { colSortOrder = value; }
		}
		public bool Ascending
		{
			get { return asc; }
			set { asc = value; }
		}

		//////////////////////////////////////////////////
		// Public interfaces
		//////////////////////////////////////////////////
		public ListViewItemComparer() 
		{
			colSortOrder = new int[1][];
			colSortOrder[0] = new int[] { 0 };
			asc = true;
		}
		public ListViewItemComparer(bool ascending)
		{
			colSortOrder = new int[1][];
			colSortOrder[0] = new int[] { 0 };
			asc = ascending;
		}
		public ListViewItemComparer(params int[][] columns)
		{
			colSortOrder = columns;
			asc = true;
		}
		public ListViewItemComparer(bool ascending, int[][] columns)
		{
			colSortOrder = columns;
			asc = ascending;
		}
		
		 public int Compare(object x, object y) 
		{
			ListViewItem one = x as ListViewItem;
			ListViewItem two = y as ListViewItem;
			
			int result = 0;
			// The row of the order table for the current column lists the subitem indexes to
			// compare in turn; later ones only break ties. Index bounds are not checked, so every
			// listed index must exist on every item.
			for (int i = 0;result == 0 && i < colSortOrder[currentCol].Length;i++)
			{
				// Reverse compare order on sort col for descending order
				if (i == 0 && !asc)
					result = String.Compare(two.SubItems[colSortOrder[currentCol][i]].Text, one.SubItems[colSortOrder[currentCol][i]].Text);
				else
					result = String.Compare(one.SubItems[colSortOrder[currentCol][i]].Text, two.SubItems[colSortOrder[currentCol][i]].Text);
			}
			return result;
		}

		
		//////////////////////////////////////////////////
		// Private member fields
		//////////////////////////////////////////////////
		private int[][] colSortOrder;
		private int currentCol;
		private bool asc;

	}
}
