/*
 * Static helpers for Windows Forms: expanding a TreeNode subtree to a given depth, testing whether
 * one control lies inside another's control tree, and scaling one size to fit inside another while
 * keeping its aspect ratio. GetFittedSize and GetFittedSizeRatio make the same width-first choice;
 * one returns the size and the other the scale factor.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Com.Sellato.Utils
{
	/// <summary>
	/// This class contains shortcut form utility methods.
	/// </summary>
	public class FormUtils
	{
		#region FormUtils() - prevent instantiation

		/// <summary>
		/// prevent instantiation
		/// </summary>
		private	FormUtils(){}
		#endregion

		/// <summary>
		/// expands tree to specific level counting from parameter root
		/// </summary>
		/// <param name="root">node to expand to</param>
		/// <param name="level">level to which to expand</param>
		public	static	void	ExpandTreeToLevel( TreeNode root, int level )
		{
			// level counts how many generations are expanded: 1 expands only root, and 2 also
			// expands its children. A negative level never reaches 0, so the whole subtree is
			// expanded.
			if( root == null || 
				level == 0 ) 
				return;

			root.Expand();
			// Every child is recursed into, so each expanded generation is opened fully, not just
			// along one branch.
			foreach( TreeNode child in root.Nodes )
				ExpandTreeToLevel( child, level - 1 );
		}

		/// <summary>
		/// Relates 2 controls.
		/// </summary>
		/// <param name="child">a child of the second control</param>
		/// <param name="parent">a parent (through child hierarchy) of first control</param>
		/// <returns>true if child is child of parent recursively</returns>
		public static bool	IsChildOf( Control child, Control parent )
		{
			// first we make sure parent is actually a parent control and that the is child of check doesn't resolve to the same thing.
			if( child.Equals( parent ) ){ return true; }

			// Searches depth-first through parent's Controls. A control counts as its own child,
			// and a parent with no controls gives false unless it is the child itself.
			foreach( Control childOfChild in parent.Controls )
			{
				if( IsChildOf( child, childOfChild ) )
					return true;
			}

			return false;
		}

		#region GetFittedSize
		/// <summary>
		/// Retrieves the size of the parameter fittingSize that fits within the restrainingSize
		///	without skewing, using the fixed size of the restraining size.
		/// </summary>
		/// <param name="fittingObject">this object's size will be fit within the boundaries of the restrainingObject's size</param>
		/// <param name="restrainingObject">this is the object whose size the fitting size should fit within</param>
		/// <returns>the size of resulting square</returns>
		public	static	Size	GetFittedSize( UserControl fittingObject, UserControl restrainingObject )
		{
			// Only the two current Size values are used, and neither control is resized.
			return GetFittedSize( fittingObject.Size, restrainingObject.Size );
		}

		/// <summary>
		/// Retrieves the size of the parameter fittingSize that fits within the restrainingSize
		///	without skewing, using the fixed size of the restraining size.
		/// </summary>
		/// <param name="fittingSize">this size will be fit within the boundaries of the restrainingSize, so it must be the smallest of them all</param>
		/// <param name="restrainingSize">this is the size that the fitting size should fit within</param>
		/// <returns>the size of resulting square</returns>
		public	static	Size	GetFittedSize( Size fittingSize, Size restrainingSize )
		{
			// get status of restrainingsize
			double factor = (double) restrainingSize.Width / (double) fittingSize.Width;
			int resultingHeight = (int)(factor * fittingSize.Height); // this is the resulting height if we use the widths to multiply the dimensions of the fittingSize
			// The width is tried first. Fitting 200x100 into 400x300 gives factor 2; the height of
			// 200 fits, so the result is 400x200. Fitting 100x200 into the same box gives a height
			// of 800, which is too tall, so the height rule below gives factor 1.5 and 150x300.
			if( resultingHeight <= restrainingSize.Height )
			{
				// return appropriate size
				return new System.Drawing.Size( restrainingSize.Width, resultingHeight );
			}

			// get status of restrainingsize
			factor = (double) restrainingSize.Height / (double) fittingSize.Height;
			// Scaling by height always fits here, since the width-first result already ran past
			// the height, which makes the height factor the smaller one.
			int resultingWidth = (int)(factor * fittingSize.Width); // this is the resulting width if we use the heights to multiply the dimensions of the fittingSize
			// return appropriate size
			return new System.Drawing.Size( resultingWidth, restrainingSize.Height );
		}
		#endregion

		#region GetFittedSizeRatio
		/// <summary>
		/// Retrieves the ratio bigness of the fittingSize to the restrainingSize
		///	for the constraining dimension.
		/// </summary>
		/// <param name="fittingSize">this size will be fit within the boundaries of the restrainingSize, so it must be the smallest of them all</param>
		/// <param name="restrainingSize">this is the size that the fitting size should fit within</param>
		/// <returns>the ratio of bigness of the fittingSize to the restrainingSize</returns>
		public	static	double	GetFittedSizeRatio( Size fittingSize, Size restrainingSize )
		{
			// get status of restrainingsize
			double factor = (double) restrainingSize.Width / (double) fittingSize.Width;
			int resultingHeight = (int)(factor * fittingSize.Height); // this is the resulting height if we use the widths to multiply the dimensions of the fittingSize
			// This is the same test as GetFittedSize, with heights truncated to int, so for the
			// examples above the ratio is 2.0 and 1.5. A value above 1 means the fitting size is
			// enlarged.
			if( resultingHeight <= restrainingSize.Height )
			{
				// return appropriate size
				return factor;
			}

			// get status of restrainingsize
			factor = (double) restrainingSize.Height / (double) fittingSize.Height;
			// return appropriate size
			return factor;
		}
		#endregion
	}
}
