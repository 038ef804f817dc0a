/*
 * Parses slash paths such as "/a/b[2]/c" into one Name and Index pair per part, here a with 0, b
 * with 2 and c with 0. The path walkers in ExtendedTreeNode and ExtendedXmlDocument then match
 * these pairs level by level. Index 0 means no brackets were given.
 */
using System;
using System.Text.RegularExpressions;
namespace Com.Sellato.Utils
{

	#region NodeAndIndex - struct
	/// <summary>
	/// This structure contains a node name and index.
	/// </summary>
	public struct NodeAndIndex
	{
		public string Name;
		public int Index;

		public const string PATH_SEPARATOR = "/";
		public const char PATH_SEPARATOR_CHAR = '/';

		/// <summary>
		/// Parses a '/' separated path into an array of node names and indices.
		/// </summary>
		/// <param name="nodePath">'/' separated path</param>
		/// <returns>the name and index of each path component</returns>
		public static NodeAndIndex[] ParseNodeAndIndex( string nodePath )
		{
			// convert to nodes and indices...
			// 1. remove first char, if it is a path separator
			if( nodePath.Length > 0 && nodePath[0] == PATH_SEPARATOR_CHAR ){ 
				// Only one leading and one trailing slash are stripped, so "//a" keeps an empty
				// first part.
				nodePath = nodePath.Substring(1); 
			}

			// 2. remove last char, if it is a path separator
			if( nodePath.Length > 0 && nodePath[ nodePath.Length - 1 ] == PATH_SEPARATOR_CHAR ){
				nodePath = nodePath.Substring(0, nodePath.Length - 1 ); 
			}

			// 3. turn into an array
			string[] nodeNames = nodePath.Split( PATH_SEPARATOR_CHAR );

			// 4. parse each component for name and index
			NodeAndIndex[] parsedNames = new NodeAndIndex[ nodeNames.Length ];
			// Split always yields at least one part: "" or "/" gives one part with an empty name,
			// and "a//b" gives an empty middle part.
			for( int i = 0; i < nodeNames.Length; i++ ){ parsedNames[ i ] = 
															 DetermineNodeAndIndex( nodeNames[i] ); }

			return parsedNames;
		}

		/// <summary>
		/// Parses string into NodeAndIndex structure.
		/// </summary>
		/// <param name="node">string representation of NodeAndIndex</param>
		/// <returns>NodeAndIndex structure representation</returns>
		private static NodeAndIndex DetermineNodeAndIndex( string node )
		{
			NodeAndIndex rs = new NodeAndIndex();

			// Spaces around each part are trimmed, so "a / b" parses as a and b.
			string new_node = node.Trim();

			int i_start = new_node.IndexOf("[");
			if( i_start == -1 )
			{
				rs.Name	 = new_node;
				rs.Index = 0;
			}
			else
			{
				// The name is the text before the first '[', and text after the closing bracket is
				// ignored.
				rs.Name = new_node.Substring( 0, i_start );
				// The lazy group takes the characters inside the first bracket pair. "b[]" has
				// none and leaves Index at 0, while "b[x]" makes Int32.Parse throw a
				// FormatException.
				Match m = Regex.Match(new_node, @"\[([^\]]+?)\]");
				if( m.Success )
					rs.Index = Int32.Parse( m.Groups[1].Value );
			}

			return rs;
		}
	}
	#endregion
}
